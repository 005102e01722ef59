/*
 * Answers a POST by building QueryData from the request's profile and file name and returning its
 * InitResponse result unchanged.
 */
using ServiceStack;

using WebService.ServiceModel;

using StubCore.Plugins.QueryOperations;

namespace WebService.ServiceInterface
{
    public class QueryService : Service
    {
        public object Post(QueryRequest _request)
        {
            QueryData data = new QueryData(_request.Profile, _request.FileName);
            return data.InitResponse();
        }
    }
}
