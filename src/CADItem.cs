/*
 * Indexes into the result of getCADprogramPaths: the install folders and the product names of the
 * CAD programs found, in two parallel arrays.
 */
namespace TelmeNix
{
    public enum CADItem
    {
        StringArrPath = 0,
        StringArrName = 1
    }
}
