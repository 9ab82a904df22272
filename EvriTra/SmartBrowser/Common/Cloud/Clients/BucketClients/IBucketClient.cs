/*
 * Declares the cloud bucket operations: querying, reading metadata and XML, creating, updating,
 * deleting, uploading, downloading and setting a cover. CachedBucketClient implements it by
 * forwarding each call to another IBucketClient.
 */
using System.Collections.Generic;
using System.Net.Http;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;

public interface IBucketClient
{
    ApiResponse<List<Bucket>> Fetch(string query, bool noAuth = false);

    /// <summary>
    /// Same query as above, given as an object instead of a string.
    /// </summary>
    ApiResponse<List<Bucket>> Fetch(object query, bool noAuth = false);

    ApiResponse<Bucket> Get(string bucketId);

    ApiResponse<Bucket> Create(Bucket bucket);

    ApiResponse<Bucket> Update(Bucket bucket);

    ApiResponse<string> Upload(string bucketId, StreamContent content);

    ApiResponse<string> GetXml(string bucketId);

    string GetXmlAsString(string bucketId);

    ApiResponse<Bucket> Delete(string bucketId);

    void SetCover(string bucketId, string image);

    string Download(string bucketId, string outputPath);
}
