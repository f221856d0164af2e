/*
 * Stand-in for the licence library cdblui.dll: its licence server is not here. It answers as a
 * server that is reachable but refuses every licence return, so DoExport fails and the program
 * ends, and the licence check stays in force.
 */
namespace CDBUI
{
    public class GetLicenseBL
    {
        /// <summary>The stand-in server's address always counts as available.</summary>
        public bool IsAddressAvailable()
        {
            return true;
        }

        /// <summary>
        /// Returns the server's answer to the export of serial: "0", a refusal, for every serial.
        /// </summary>
        public string export(string serial)
        {
            return "0";
        }
    }
}
