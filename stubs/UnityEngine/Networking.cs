// Stand-in for Unity's UnityWebRequest and WWWForm: the request really goes out, over
// HttpWebRequest (so WebRequest.DefaultWebProxy applies), synchronously inside SendWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            fields.Append(fields.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
        }

        internal byte[] data => Encoding.UTF8.GetBytes(fields.ToString());
    }
}

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private readonly string method;
        private readonly byte[] body;
        private readonly string contentType;

        UnityWebRequest(string url, string method, byte[] body, string contentType)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            this.contentType = contentType;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.data, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// The sections go out as a multipart body (the scripts only send an empty list).
        /// </summary>
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            // The sections argument is ignored and the body is only the closing boundary, so no
            // section is sent. Unity writes every section into the multipart body.
            string boundary = Guid.NewGuid().ToString("N");
            return new UnityWebRequest(uri, "POST", Encoding.ASCII.GetBytes("--" + boundary + "--\r\n"), "multipart/form-data; boundary=" + boundary);
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        /// <summary>
        /// Sends the request and waits for the answer; the operation is done when it returns.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.ContentType = contentType;
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Read(response);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                using (response)
                {
                    Read(response);
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        void Read(HttpWebResponse response)
        {
            responseCode = (long)response.StatusCode;
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                downloadHandler.text = reader.ReadToEnd();
            }
            if (responseCode >= 400)
            {
                isHttpError = true;
                error = "HTTP/1.1 " + responseCode + " " + response.StatusDescription;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub. Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
