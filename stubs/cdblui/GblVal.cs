/*
 * Stand-in for the licence library's shared values: button1_Click records here whether this run
 * returned the licence.
 */
namespace CDBUI
{
    public static class GblVal
    {
        public static bool LicenseExported;
    }
}
