/*
 * Sends root server requests through HttpRequestClient. The address is BaseUrl followed by the
 * path of the request type's route attribute (a RootRoute path has its "/root" already removed,
 * since BaseUrl ends in it). Like HttpRequestClient, every failure comes back as default(T).
 */
using System;
using System.Linq;
using ServiceStack;
using SharedClasses;
using SharedClasses.ServerCommunication;

namespace BaseServer.Core.Android.Helper
{
	public class ServerCommunicator : IServerCommunicator
	{
		public string BaseUrl { get; set; }

		public T ExecuteGet<T>(IReturn<T> request)
		{
			return HttpRequestClient.Get(Url(request), request);
		}

		public T ExecutePost<T>(IReturn<T> request)
		{
			return HttpRequestClient.Post(Url(request), request);
		}

		public T ExecutePut<T>(IReturn<T> request)
		{
			return HttpRequestClient.Put(Url(request), request);
		}

		string Url(object request)
		{
			var route = (RouteAttribute)request.GetType().GetCustomAttributes(typeof(RouteAttribute), true).FirstOrDefault();
			if (route == null)
			{
				Logging.LogError("Request {0} has no route.", request.GetType().Name);
				return BaseUrl;
			}
			return BaseUrl.TrimEnd('/') + route.Path;
		}
	}
}
