/*
 * Sends JSON requests over HTTP and wraps each outcome in a Response object instead of throwing.
 * Every method follows the same steps: create its own HttpClient, set the base address and a
 * Bearer header, and join servicePrefix and controller into a relative URL. It then sends the
 * request, reads the body as a string, and uses Newtonsoft to deserialize it into T or a
 * collection of T. Any exception raised inside a method's try block is caught and returned with
 * IsSuccess false and the exception message. A non-success status is reported the same way, but
 * the message varies: it is the response body in most methods and a fixed text in Put.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;


namespace CoreDataAcces.Api
{
    public class ApiService
    {

        #region Mostrar Expiarada
        public async Task<Response> GetList<T>(string urlBase, string servicePrefix, string controller, string Token)
        {
            try
            {
                // A new client is created for each call and disposed when the method returns, so
                // headers set here never leak into other calls.
                using var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));

                // A null token is replaced by an empty string, so an Authorization header is still
                // sent.
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", Token ?? "");

                // The two parts are concatenated with no separator added. Resolution against
                // BaseAddress follows Uri rules: a base ending in "/api/" with prefix "v1/" and
                // controller "Items" gives ".../api/v1/Items". Without the trailing slash, the
                // "api" segment is replaced instead.
                var url = $"{servicePrefix}{controller}";
                using var response = await client.GetAsync(url);
                // The body is read before the status check so that an error body can become the
                // Message.
                var result = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return new Response
                    {
                        IsSuccess = false,
                        Message = result
                    };
                }

                // A body of "null" deserializes to null, which gives IsSuccess true with a null
                // Result.
                var list = JsonConvert.DeserializeObject<List<T>>(result);
                return new Response
                {
                    IsSuccess = true,
                    Message = "OK",
                    Result = list
                };
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }



        public async Task<Response> GetAllObject<T>(string urlBase, string servicePrefix, string controller, string Token)
        {
            try
            {
                using var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", Token ?? "");

                var url = $"{servicePrefix}{controller}";
                using var response = await client.GetAsync(url);
                var result = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    // The throw is caught just below, so callers still get IsSuccess false with
                    // the response body as Message, the same result GetList returns.
                    throw new Exception(result);
                }

                // Unlike GetList, the result is typed as IEnumerable<T>, so callers must cast
                // Result to that type.
                var list = JsonConvert.DeserializeObject<IEnumerable<T>>(result);
                return new Response
                {
                    IsSuccess = true,
                    Message = "OK",
                    Result = list
                };
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }



        public async Task<Response> GetOneObject<T>(string urlBase, string servicePrefix, string controller, string Token)
        {
            try
            {
                using var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", Token ?? "");

                var url = $"{servicePrefix}{controller}";
                using var response = await client.GetAsync(url);
                var result = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return new Response
                    {
                        IsSuccess = false,
                        Message = result
                    };
                }

                // The body is read as one T, so a JSON array body fails here and is reported
                // through the catch block.
                var obj = JsonConvert.DeserializeObject<T>(result);
                return new Response
                {
                    IsSuccess = true,
                    Message = "OK",
                    Result = obj
                };
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        #endregion

        #region Transactions Methods
        /// <summary>
        /// The reply is deserialized as the same T that was sent, so the endpoint must echo an
        /// object of that shape. On success Message is empty rather than "OK".
        /// </summary>
        public async Task<Response> Post<T>(string urlBase, string servicePrefix, string controller, T model, string Token)
        {
            try
            {
                var request = JsonConvert.SerializeObject(model);
                // Unlike the GET methods, no Accept header is set for this request.
                using var content = new StringContent(request, Encoding.UTF8, "application/json");
                using var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);

                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", Token ?? "");

                var url = $"{servicePrefix}{controller}";
                using var response = await client.PostAsync(url, content);
                var result = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    return new Response
                    {
                        IsSuccess = false,
                        Message = result
                    };
                }
                var obj = JsonConvert.DeserializeObject<T>(result);
                return new Response
                {
                    IsSuccess = true,
                    Message = "",
                    Result = obj
                };

            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }



        public async Task<Response> Put<T>(string urlBase, string servicePrefix, string controller, T model, string Token)
        {
            var response = new Response();

            try
            {
                var request = JsonConvert.SerializeObject(model);
                using var content = new StringContent(request, Encoding.UTF8, "application/json");
                using var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);

                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", Token ?? "");

                var url = $"{servicePrefix}{controller}";
                using var _response = await client.PutAsync(url, content);
                var result = await _response.Content.ReadAsStringAsync();
                if (!_response.IsSuccessStatusCode)
                {
                    // The server's error body is replaced by this fixed text, so callers of Put
                    // never see the body.
                    throw new Exception("Error actualizado los datos");
                }
                var obj = JsonConvert.DeserializeObject<T>(result);
                response = new Response
                {
                    IsSuccess = true,
                    Message = "",
                    Result = obj
                };
            }
            catch (Exception ex)
            {
                response = new Response
                {
                    Result = null,
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
            return response;
        }
        #endregion
    }
}
