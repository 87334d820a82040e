/*
 * Turns a raw connection error text into a localized, user-facing message by searching it for
 * known failure phrases. Text that matches no phrase is returned unchanged.
 */
using System;
using System.Linq;
using System.Text;
using Android.Content;
using Fenrevo.Prisarix.MobileApps.Dto;
using WDto = Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper
{
    public static class BackEndHelper
    {
        /// <param name="context"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static string GetFriendlyConnectionErrorMessage(Context context, string errorMessage)
        {
            string newMessage = string.Empty;

            bool conditionOne = errorMessage.Contains("The request timed out");
            bool conditionTwo = errorMessage.Contains("The request failed");
            bool conditionThree = errorMessage.Contains("NameResolutionFailure");
            bool conditionFour = errorMessage.Contains("ConnectFailure");

            newMessage = errorMessage;

            if (conditionTwo || conditionThree || conditionFour)
            {
                newMessage = context.GetString(Resource.String.ConnectionFailureErrorMessage);
            }

            // The timeout check runs last, so it wins. For example, a text containing both "The
            // request failed" and "The request timed out" yields the timeout message.
            if (conditionOne)
            {
                newMessage = context.GetString(Resource.String.TimeOutErrorMessage);
            }

            return newMessage;
        }
    }
}
