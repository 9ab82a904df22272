using System.Collections.Generic;
using System.Net.Http;
using EvriTra.Common.Services.Caching;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using Newtonsoft.Json;

namespace EvriTra.SmartBrowser.Common.Caches;

/// <summary>
/// Client encapsulating general operations on buckets inside SBCloud
/// </summary>
public class CachedBucketClient : IBucketClient
{
    /// <summary>
    /// Instance of APIClient to perform cloud-related operations.
    /// </summary>  
    private IBucketClient _bucketClient;

    /// <summary>
    /// Keyed by bucket _id and holding the ApiResponse&lt;Bucket&gt; from Get. Only Get,
    /// Update and Upload touch it.
    /// </summary>
    private ICacheManager _bucketCacheService;


    /// <summary>
    /// Constructor.
    /// </summary>
    public CachedBucketClient(IBucketClient bucketClient, ICacheManager bucketCacheService)
    {
        // Every other operation passes straight through to the wrapped client and never reads or
        // writes the cache.
        _bucketClient = bucketClient;
        _bucketCacheService = bucketCacheService;
    }

    /// <summary>
    /// Create bucket metadata.
    /// </summary>
    /// <param name="bucket">Pre-filled Bucket object with new bucket properties. _id field of this object should be empty.</param>
    /// <returns>Bucket object with _id field initialized.</returns>    
    public ApiResponse<Bucket> Create(Bucket bucket)
    {
        return _bucketClient.Create(bucket);
    }

    /// <summary>
    /// Delete bucket metadata.
    /// </summary>
    /// <param name="bucketId">_id property of bucket object</param> 
    public ApiResponse<Bucket> Delete(string bucketId)
    {
        return _bucketClient.Delete(bucketId);
    }

    /// <summary>
    /// Download bucket data.
    /// </summary>
    /// <param name="bucketId">_id property of bucket object</param> 
    /// <param name="outputPath">desired output path for the data</param> 
    public string Download(string bucketId, string outputPath)
    {
        return _bucketClient.Download(bucketId, outputPath);
    }

    /// <summary>
    /// Fetch buckets matching the specified filter.
    /// </summary>
    /// <param name="query">Query with format specific to mongodb. Refer to https://docs.mongodb.com/manual/tutorial/query-documents</param>
    /// <param name="noAuth">If true, execute the request anonymously.</param>
    /// <returns>List of buckets matching the query. Null if an error occurred.</returns>
    public ApiResponse<List<Bucket>> Fetch(string query, bool noAuth = false)
    {
        return _bucketClient.Fetch(query, noAuth);
    }

    /// <summary>
    /// Fetch buckets matching the specified filter.
    /// </summary>
    /// <param name="query">Query with format specific to mongodb. Refer to https://docs.mongodb.com/manual/tutorial/query-documents</param>
    /// <param name="noAuth">If true, execute the request anonymously.</param>
    /// <returns>List of buckets matching the query. Null if an error occurred.</returns>
    public ApiResponse<List<Bucket>> Fetch(object query, bool noAuth = false)
    {
        return _bucketClient.Fetch(query, noAuth);
    }

    /// <summary>
    /// Get bucket metadata.
    /// </summary>
    /// <param name="bucketId">_id property of bucket to retrieve.</param>
    /// <returns>Bucket object. Returns null if error occurs.</returns>
    public ApiResponse<Bucket> Get(string bucketId)
    {
        // The client call is passed as a delegate, so the remote request runs only if the cache
        // manager invokes it for this id.
        return _bucketCacheService.Get(bucketId, () => _bucketClient.Get(bucketId));
    }
    
    /// <summary>
    /// Gets the bucketd xml.
    /// </summary>
    /// <param name="bucketId">The bucket id.</param>
    public ApiResponse<string> GetXml(string bucketId)
    {
        return _bucketClient.GetXml(bucketId);
    }

    /// <summary>
    /// Gets the bucketd xml as string.
    /// </summary>
    /// <param name="bucketId">The bucket id.</param>
    public string GetXmlAsString(string bucketId)
    {
        return _bucketClient.GetXmlAsString(bucketId);
    }
    
    /// <summary>
    /// Sets cover for a bucket
    /// </summary>
    /// <param name="bucketId">The bucket id.</param>
    /// <param name="image">The image.</param>
    public void SetCover(string bucketId, string image)
    {
        _bucketClient.SetCover(bucketId, image);
    }

    /// <summary>
    /// Update bucket metadata.
    /// </summary>
    /// <param name="bucket">Bucket object to update. _id property should contain id of bucket to update.</param>
    /// <returns>Bucket object. Returns null if error occurs.</returns>    
    public ApiResponse<Bucket> Update(Bucket bucket)
    {
        var result = _bucketClient.Update(bucket);
        // Drops the entry keyed by the argument's _id, so the next Get for that id goes back to the
        // client instead of being served this response.
        _bucketCacheService.Remove(bucket._id);
        return result;
    }

    /// <summary>
    /// Upload xml data to a bucket.
    /// </summary>
    /// <param name="bucketId">_id property of bucket object where to upload new data</param> 
    public ApiResponse<string> Upload(string bucketId, StreamContent content)
    {
        // Runs before the upload is sent, so the entry is dropped even when the upload fails. The
        // next Get then goes back to the client.
        _bucketCacheService.Remove(bucketId);
        return _bucketClient.Upload(bucketId, content);
    }
}
