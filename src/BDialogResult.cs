/*
 * The answer the user gave in frmAlertWPF.
 */
namespace RenreLio
{
    public enum BDialogResult
    {
        Yes,
        No
    }
}
