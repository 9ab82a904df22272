/*
 * Wraps an inner HTTP handler so that failed sends come back as a status code rather than an
 * exception. Any exception thrown while sending makes the handler dispose the request and return a
 * new 408 RequestTimeout response in its place.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EvriTra.SmartBrowser.Common.Cloud.Handlers
{
    public class RequestErrorHandler : DelegatingHandler
    {
        public RequestErrorHandler(HttpMessageHandler innerHandler)
        {
            this.InnerHandler = innerHandler;
        }

        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response;
            try
            {
                var debugger = Debugger.IsAttached;
                // Blocking on Result wraps inner failures, cancellation included, in an
                // AggregateException, which the general catch below still handles.
                response = base.SendAsync(request, cancellationToken).Result;
            }
            catch (System.Exception)
            {
                request.Dispose();

                response = new HttpResponseMessage(HttpStatusCode.RequestTimeout);
            }
            return response;
        }
    }
}
