/*
 * Checks whether a URL answers a HEAD request with status 200 within five seconds.
 */
namespace LibSVC.Online
{
    using System.Net;

    public class ConnexionInternet_SVC
    {
        public static bool VerifierConnexion(string url)
        {
            bool testIsOk = false;

            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "HEAD";
                request.Timeout = 5000;
                var response = request.GetResponse() as HttpWebResponse;
                // Any failure, including error statuses that make GetResponse throw, returns
                // false.
                testIsOk = response.StatusCode == HttpStatusCode.OK;
                response.Close();
            }
            catch
            {
                return false;
            }

            return testIsOk;
        }
    }
}
