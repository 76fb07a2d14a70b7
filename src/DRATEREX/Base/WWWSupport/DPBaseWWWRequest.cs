/*
 * Gives callers a handle on one URL download. The constructor creates an internal request,
 * forwards its completion event and, by default, starts it at once; state, URL, WWW object and
 * start/stop calls all pass through to that internal request.
 */
using UnityEngine;
using System;
using DRATEREX.Base.WWWSupport.Services;

namespace DRATEREX.Base.WWWSupport
{
	/// <summary>
	/// Encapsulates all the information required to make and handle
	/// a WWW request.
	/// </summary>
	public class DPBaseWWWRequest
	{
		public event Action OnRequestDone;

		private DPBaseWWWRequester.DPBaseWWWRequestInternal internalRequest;

		public DPBaseWWWRequest(string url, bool autoStart = true)
		{
			internalRequest = new DPBaseWWWRequester.DPBaseWWWRequestInternal(url);
			internalRequest.OnRequestDone += RiseOnRequestDone;

			if(autoStart)
			{
				internalRequest.StartRequest();
			}
		}

		public DPBaseWWWRequestState RequestState
		{
			get
			{
				return internalRequest.RequestState;
			}
		}

		public string RequestUrl
		{
			get
			{
				return internalRequest.RequestUrl;
			}
		}

		public WWW RequestWWW
		{
			get
			{
				return internalRequest.RequestWWW;
			}
		}

		public void StartRequest()
		{
			internalRequest.StartRequest ();
		}

		public void StopRequest()
		{
			internalRequest.StopRequest ();
		}

		public bool IsCompleted()
		{
			return RequestState == DPBaseWWWRequestState.Completed;
		}

		public bool HasError()
		{
			// A null WWW counts as an error: the internal request has none before it runs, and
			// drops it when cancelled or when it gives up after repeated timeouts.
			return RequestWWW == null || !string.IsNullOrEmpty (RequestWWW.error);
		}

		void RiseOnRequestDone()
		{
			if(OnRequestDone != null)
			{
				OnRequestDone();
			}
		}
	}
}
