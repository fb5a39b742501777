/*
 * When the JSON has no Action, a Command gets ViewDocument, the value 0.
 */
namespace Fennotra.Native.BusinessLayer.Models.Enums
{
    public enum CommandAction
    {
        ViewDocument,
        SendMail,
        Export
    }
}
