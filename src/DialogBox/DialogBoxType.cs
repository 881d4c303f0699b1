/*
 * Kinds of dialog box, numbered from 1, so no member has the value 0.
 */
namespace DialogBox {
    public enum DialogBoxType
    {
        INFO = 1,
        YES_NO = 2,
        PURCHASE = 3,
        QUIT = 4
    }
}
