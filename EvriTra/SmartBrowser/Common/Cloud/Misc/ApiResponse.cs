/*
 * Holds an API call's success flag, typed payload and optional HTTP status.
 */
using System.Net;

namespace EvriTra.SmartBrowser.Common.Cloud.Misc;

public class ApiResponse<T>
{
    public bool success;
    public T data;
    public HttpStatusCode? statusCode;
}
