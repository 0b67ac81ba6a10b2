/*
 * Sends requests to the REST service and turns the JSON replies into typed responses. Get encodes
 * each public property of the request object as a query parameter, while Put and Post both go
 * through MakeRequest, which sends the whole object as a JSON body. Every failure is logged and
 * returned as default(TResponse), whether it is a status other than 200, a network error or
 * unreadable JSON. Callers therefore get null rather than an exception and must treat it as
 * failure.
 */
using System;
using System.Text;
using Android.Net;
using Java.Net;

using ServiceStack;
using Newtonsoft.Json;

using SharedClasses;
using BaseServer.Core.Extensions;

namespace BaseServer.Core.Android.Helper
{
	static class HttpRequestClient
	{
		internal static TResponse Get<TResponse>(string urlString, IReturn<TResponse> requestPayload)
		{
			try
			{
				using (global::Android.Net.Uri.Builder uriBuilder = global::Android.Net.Uri.Parse (urlString).BuildUpon ()) {
					// Every public property becomes one query parameter named after the property,
					// in reflection order. A property whose value is null is left out of the
					// query.
					foreach (var prop in requestPayload.GetType().GetProperties())
					{
						if (prop.PropertyType == typeof(SharedClasses.RestTransportObjects.APIv1.User.Token.VerifiedAuthenticationToken))
						{
							// Token values are sent as their JSON text with every double quote
							// removed, so a value serializing to {"K":"v"} goes out as {K:v},
							// which Uri.Builder then percent-encodes.
							uriBuilder.AppendQueryParameter (prop.Name, JsonConvert.SerializeObject (prop.GetValue (requestPayload)).Replace("\"", string.Empty));
						} else {
							var value = prop.GetValue(requestPayload);
							if (value != null)
								uriBuilder.AppendQueryParameter(prop.Name, value.ToString());
						}
					}

					using (global::Android.Net.Uri uri = uriBuilder.Build())
					{
						var url = uri.ToString ();
						using (var javaURL = new URL(url))
						{
							using (var httpURLConn = (HttpURLConnection) javaURL.OpenConnection())
							{
								httpURLConn.RequestMethod = HttpMethod.GET.ToString();
								// Both timeouts are in milliseconds, so connecting and each read
								// may wait up to 60 seconds.
								httpURLConn.ReadTimeout = 60000;
								httpURLConn.ConnectTimeout = 60000;

								httpURLConn.DoInput = true;
								httpURLConn.DoOutput = false;
								httpURLConn.UseCaches = true;

								httpURLConn.SetRequestProperty ("Accept", "application/json");
								// Reading ResponseCode sends the request. Only 200 counts as
								// success, so 201 or 204 replies also end up as default.
								if ((HttpStatus)httpURLConn.ResponseCode == HttpStatus.OK)
								{
									var buffer = httpURLConn.InputStream.ReadFully();
									var response = System.Text.Encoding.Default.GetString(buffer);

									httpURLConn.Disconnect();
									return JsonConvert.DeserializeObject<TResponse>(response);

								} else {
									Logging.LogError("Error at GET request to {0}: Response code is {1}", urlString, httpURLConn.ResponseCode);
									httpURLConn.Disconnect();
									return default(TResponse);
								}
							}
						}
					}
				}
			} catch (Exception e) {
				Logging.LogError ("Error at GET request to {0}: {1}", urlString, e);
				return default(TResponse);
			}
		}

		internal static TResponse Put<TResponse>(string urlString, IReturn<TResponse> requestPayload)
		{
			return MakeRequest<TResponse>(urlString, requestPayload, HttpMethod.PUT);
		}

		internal static TResponse Post<TResponse>(string urlString, IReturn<TResponse> requestPayload)
		{
			return MakeRequest<TResponse>(urlString, requestPayload, HttpMethod.POST);
		}

		static TResponse MakeRequest<TResponse>(string urlString, IReturn<TResponse> requestPayload, HttpMethod method)
		{
			try
			{
				// The whole payload object is serialized, so every public property travels in the
				// body.
				var jsonString = JsonConvert.SerializeObject(requestPayload);
				Logging.LogDebug ("JSon data length: " + jsonString.Length);
				var data = Encoding.UTF8.GetBytes (jsonString);

				using (var url = new URL(urlString))
				{
					using (var httpURLConn = (HttpURLConnection) url.OpenConnection())
					{
						httpURLConn.RequestMethod = method.ToString();
						httpURLConn.ReadTimeout = 60000;
						httpURLConn.ConnectTimeout = 60000;

						httpURLConn.DoInput = true;
						httpURLConn.DoOutput = true;
						httpURLConn.UseCaches = false;

						httpURLConn.SetRequestProperty("Content-Type", "application/json");
						httpURLConn.SetRequestProperty ("Accept", "application/json");
						// Content-Length counts UTF-8 bytes, not characters: a body of {"n":"é"}
						// is 9 characters but 10 bytes.
						httpURLConn.SetRequestProperty("Content-Length", data.Length.ToString());

						try
						{
							// The body must be fully written and closed before ResponseCode is
							// read, because reading the code completes the request and the output
							// stream can no longer be used.
							using (var outputStream = httpURLConn.OutputStream)
							{
								var writer = new Java.IO.BufferedOutputStream(outputStream);
								writer.Write(data);

								writer.Flush();
								writer.Close();

								outputStream.Flush();
								outputStream.Close();

								if ((HttpStatus)httpURLConn.ResponseCode == HttpStatus.OK)
								{
									var buffer = httpURLConn.InputStream.ReadFully(); 
									httpURLConn.Disconnect();

									var response = System.Text.Encoding.Default.GetString(buffer);
									return JsonConvert.DeserializeObject<TResponse>(response);
								} else {
									Logging.LogError("Error at {0} request to {1}: Response code is {2}", method.ToString(), urlString, httpURLConn.ResponseCode);
									httpURLConn.Disconnect();
									return default(TResponse);
								}
							}
						} catch (UnknownHostException)
						{
							Logging.LogError("Request to {0} failed: Could not resolve hostname.", urlString);
							return default(TResponse);
						}
					}
				}
			} catch (Exception e) {
				Logging.LogError ("Error at {2} request to {0}: {1}", urlString, e, method.ToString());
				return default(TResponse);
			}
		}
	}
}
