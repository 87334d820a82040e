/*
 * Declares a callback that receives a dialog's response, typed by T.
 */
namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public interface IDialog<T>
    {
        void OnDialogAgree(T response);
    }
}
