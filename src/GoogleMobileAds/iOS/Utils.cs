/*
 * Turns a managed AdRequest into a native iOS request handle. It creates the native object,
 * forwards every keyword, test device and extra, and sets birthday, gender and child-directed
 * tagging only when those values are present. The handle is then returned to the caller.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.iOS
{
    class Utils
    {
        public static IntPtr BuildAdRequest(AdRequest request)
        {
            IntPtr requestPtr = Externs.GADUCreateRequest();

            foreach (string keyword in request.Keywords)
            {
                Externs.GADUAddKeyword(requestPtr, keyword);
            }

            foreach (string testDevice in request.TestDevices)
            {
                Externs.GADUAddTestDevice(requestPtr, testDevice);
            }

            if (request.Birthday != null)
            {
                // After the null check the cast yields a DateTime, and only its year, month and
                // day reach native code, so any time of day is dropped.
                DateTime birthday = (DateTime)request.Birthday;
                Externs.GADUSetBirthday(
                        requestPtr, birthday.Year, birthday.Month, birthday.Day);
            }

            if (request.Gender != null)
            {
                Externs.GADUSetGender(
                        requestPtr, (int)request.Gender);
            }
            
            if (request.TagForChildDirectedTreatment != null)
            {
                Externs.GADUTagForChildDirectedTreatment(
                        requestPtr, (bool) request.TagForChildDirectedTreatment);
            }
            

            foreach (KeyValuePair<string, string> entry in request.Extras)
            {
                Externs.GADUSetExtra(requestPtr, entry.Key, entry.Value);
            }
            
         Externs.GADUSetRequestAgent(requestPtr, "unity-3.0.2");

         return requestPtr;
        }
    }
}
