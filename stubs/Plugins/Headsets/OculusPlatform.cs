// Stands in for the Oculus Platform SDK (Oculus.Platform: Core, Entitlements, Request, Message;
// Oculus.Platform.Models: Error), the licence server side of the app. As a stand-in for a licence
// check must, the entitlement check always fails. As on the real platform, a request's message is
// delivered on a later frame by the callback runner object that Core.AsyncInitialize makes.
using System.Collections.Generic;
using UnityEngine;

namespace Oculus.Platform.Models
{
	public class Error
	{
	}
}

namespace Oculus.Platform
{
	public static class Core
	{
		public static void AsyncInitialize()
		{
			if (GameObject.Find(CallbackRunner.strObjectName) == null)
			{
				new GameObject(CallbackRunner.strObjectName).AddComponent<CallbackRunner>();
			}
		}
	}

	public static class Entitlements
	{
		public static Request IsUserEntitledToApplication()
		{
			return new Request(new Message(new Models.Error()));
		}
	}

	public class Message
	{
		public delegate void Callback(Message message);

		Models.Error error;

		public Message(Models.Error _error)
		{
			error = _error;
		}

		public bool IsError
		{
			get { return error != null; }
		}
	}

	public class Request
	{
		static List<Request> pending = new List<Request>();
		Message message;
		Message.Callback callback;
		int iRequestFrame;

		public Request(Message _message)
		{
			message = _message;
			iRequestFrame = Time.frameCount;
			lock (pending)
			{
				pending.Add(this);
			}
		}

		public Request OnComplete(Message.Callback _callback)
		{
			callback = _callback;
			return this;
		}

		/// <summary>
		/// Delivers the messages of the requests made before this frame.
		/// </summary>
		public static void RunCallbacks()
		{
			List<Request> ready;
			lock (pending)
			{
				ready = pending.FindAll(r => r.iRequestFrame < Time.frameCount);
				pending.RemoveAll(r => r.iRequestFrame < Time.frameCount);
			}
			foreach (Request request in ready)
			{
				if (request.callback != null)
				{
					request.callback(request.message);
				}
			}
		}
	}

	public class CallbackRunner : MonoBehaviour
	{
		public const string strObjectName = "Oculus.Platform.CallbackRunner";

		void Update()
		{
			Request.RunCallbacks();
		}
	}
}
