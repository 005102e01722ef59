using ServiceStack;
using System;

using WebService.ServiceModel;

using StubCore.Plugins.QueryOperations;


namespace WebService.ServiceInterface
{
    public class FlexibleService : Service
    {
        /// <summary>
        ///  Processes POST method.
        ///  1. checks whether exist profile request (aka, method) with response specified by content-type header (can be only xml or json),
        ///  2. if exist reads the request body and compare it with the all defined request files,
        ///  3. if covers any of them returns a file specified as content, if not uses configured defaults
        ///  
        /// </summary>
        /// <param name="_request"></param>
        /// <returns></returns>
        public object Post(FlexibleQueryRequest _request)
        {
            // The request Content-Type is handed to FlexQueryData, which uses it to choose the
            // response format.
            string _content_type = base.Request.ContentType;
            string _request_stream = string.Empty;

            //reads requested stream text
            if (!(string.IsNullOrEmpty(_request.RequestStream.ToString())))
            {
                // Lines are joined with no separator, so line breaks in the body are dropped
                // before it is compared.
                foreach (String t in _request.RequestStream.ReadLines())
                    _request_stream += t;
            }

            FlexQueryData data = new FlexQueryData(_request.Profile,
                    _request.Method,
                    _content_type,
                    _request_stream);
            StubCore.Entities.OperationResponse init_response = data.InitResponse();

            if (init_response.isCompleted)
            {
                // A redirect URL takes precedence over any body: the reply carries only the status
                // code and a Location header.
                if (!string.IsNullOrEmpty(data._response._redirectUrl))
                    return new HttpResult
                    {
                        StatusCode = data._response._statusCode,
                        Headers =
                        {
                            {
                                "Location",data._response._redirectUrl
                            }
                        }
                    };
                else
                {
                    object _response;
                    // A non-empty JSON response wins; otherwise the XML response is sent, even if
                    // it is null.
                    if (data._response._jsonResponse != null &&
                        !string.IsNullOrEmpty(data._response._jsonResponse.ToString()))
                    {
                        _response = data._response._jsonResponse.ToString();
                    }
                    else
                        _response = data._response._xmlResponse;

                    return new HttpResult(_response, data._response._contentType, data._response._statusCode)
                    {
                        StatusDescription = init_response.message
                    };
                }
            }
            else
            {
                // Every failed initialisation is reported as 409 Conflict, with the initialisation
                // message as the text.
                return new HttpError(System.Net.HttpStatusCode.Conflict, init_response.message);
            }

        }

        /// <summary>
        /// 1. check whether exist profile/filename file pair, if not checks whether exist profile and the filename is file in the directory structure
        /// 2. if passes returns file in the desired format 
        /// 3. if not check for data file like method/filename
        /// 4. if not returns at first file/filename then configured default filename based on profile only
        /// WebService.Host/Http/method_name/file_name.format - i.e. http://localhost:55084/ws/purchase/FileResponse.xml 
        /// </summary>
        /// <param name="_request"></param>
        /// <returns></returns>
        public object Get(FlexibleQueryGetRequest _request)
        {
            // The file name is built from the route parts, e.g. FileResponse "FileResponse" and
            // Format "xml" give "FileResponse.xml".
            FlexQueryData data = new FlexQueryData(_request.Profile, _request.FileResponse + "." + _request.Format);
            StubCore.Entities.OperationResponse init_response = data.InitGetResponse();

            if (init_response.isCompleted)
            {
                // This is null when there is no JSON response, so the check below falls through to
                // the XML response.
                object _response = data._response._jsonResponse?.ToString();
                if (string.IsNullOrEmpty((string)_response))
                    _response = data._response._xmlResponse;

                return new HttpResult(_response, data._response._contentType, data._response._statusCode)
                {
                    StatusDescription = init_response.message
                };
            }
            else
                return new HttpError(System.Net.HttpStatusCode.Conflict, init_response.message);
        }
    }
}
