/*
 * Runs URL downloads as coroutines on one lazily created MonoBehaviour that persists across scene
 * loads. At most six requests run at once; others wait in a first-in, first-out pending list, and
 * the oldest starts whenever a running one finishes or is stopped. Each internal request tracks
 * its own state and treats eight seconds without progress as a timeout, retrying itself up to
 * three times before reporting done. Requests ask the singleton to start, recall or stop them, and
 * the singleton hooks each request's OnRequestDone to free its slot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DRATEREX.Base.WWWSupport.Services
{
	public class DPBaseWWWRequester : MonoBehaviour
	{
		private static readonly string requesterLogTag = "<color=lime>" + typeof(DPBaseWWWRequester).Name + "</color>";

		static DPBaseWWWRequester instance = null;
		static DPBaseWWWRequester Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject (typeof(DPBaseWWWRequester).Name);
					instance = go.AddComponent<DPBaseWWWRequester> ();
					GameObject.DontDestroyOnLoad(go);
				}
				return instance;
			}
		}

		private const int ConcurentRequestsCount = 6;
		private List<DPBaseWWWRequestInternal> requestPendingList = new List<DPBaseWWWRequestInternal>();
		/// <summary>
		/// Maps each running request to its coroutine so StopRequest can stop it; the map's size is
		/// what caps concurrency.
		/// </summary>
		private Dictionary<DPBaseWWWRequestInternal, Coroutine> requestRunningDict = new Dictionary<DPBaseWWWRequestInternal, Coroutine>(ConcurentRequestsCount);

		public class DPBaseWWWRequestInternal
		{
			public event Action OnRequestDone;

			private DPBaseWWWRequestState requestState;
			private string requestUrl = string.Empty;
			/// <summary>
			/// Seconds without any change in progress, summed from frame times, before a download
			/// counts as stuck.
			/// </summary>
			private const float RequestTimeout = 8.0f;
			/// <summary>
			/// The recall count goes 0→1→2→3 over three retries, so a fourth timeout gives up,
			/// making four attempts in all.
			/// </summary>
			private const int RequestRecallLimit = 3;
			private int requestRecallCount;
			private WWW requestWWW;

			public DPBaseWWWRequestInternal(string url)
			{
				requestUrl = url;
			}

			public DPBaseWWWRequestState RequestState
			{
				get
				{
                    return requestState; 
                }
            }

			public string RequestUrl
			{
				get
				{
					return requestUrl;
				}
			}

			public WWW RequestWWW
			{
				get
				{
					return requestWWW;
				}
			}

			bool IsTimeout()
			{
				return AssertState (DPBaseWWWRequestState.Timeout);
			}

			bool AssertState(DPBaseWWWRequestState state)
			{
				return requestState == state;
			}

            bool AssertRecallCountBelowLimit()
            {
                return requestRecallCount < RequestRecallLimit;
            }

            /// <summary>
            /// Only acts in the None state, so calling it again after the request has moved on does
            /// nothing.
            /// </summary>
            public void StartRequest()
            {
                if (AssertState (DPBaseWWWRequestState.None)) {
                    requestState = DPBaseWWWRequestState.Pending;
                    DPBaseWWWRequester.Instance.StartRequest (this);
                }
            }

            /// <summary>
            /// Reuses the running slot instead of queuing: the old WWW is discarded and the
            /// requester replaces this request's coroutine in the running map.
            /// </summary>
            void StartRequestRecall()
            {
                if (AssertState (DPBaseWWWRequestState.Timeout)) {
                    requestState = DPBaseWWWRequestState.Pending;
                    ++requestRecallCount;
                    DisposeRequest ();
                    DPBaseWWWRequester.Instance.StartRequestRecall (this);
                }
            }

            /// <summary>
            /// A cancelled request never raises OnRequestDone, so the requester frees its slot here
            /// rather than in HandleOnRequestDone.
            /// </summary>
            public void StopRequest()
			{
				if(AssertState(DPBaseWWWRequestState.Pending) || AssertState(DPBaseWWWRequestState.Running))
				{
					requestState = DPBaseWWWRequestState.Cancelled;
					DPBaseWWWRequester.Instance.StopRequest (this);
                    DisposeRequest();
                }
			}

			public IEnumerator RequestRoutine()
			{
				if(AssertState(DPBaseWWWRequestState.Pending))
				{
					requestState = DPBaseWWWRequestState.Running;
					requestWWW = new WWW (requestUrl);

					yield return null; //wait one frame to allow Progress to be updated

					// Starting at -1 means the first pass always sees a change, since WWW progress
					// is never negative, so a real baseline is recorded before any stuck time
					// accrues.
					float requestProgress = -1.0f;
					float requestStuckTime = 0.0f;
					bool requestNotProgressing = false;
					while(!requestWWW.isDone)
					{
						// Stuck time grows only while progress stays equal between frames; any
						// change resets it, so slow but moving downloads never time out.
						requestNotProgressing = Mathf.Approximately(requestProgress, requestWWW.progress);
						if(requestNotProgressing == true)
						{
							requestStuckTime += Time.deltaTime;
							if(requestStuckTime >= RequestTimeout)
							{
								requestState = DPBaseWWWRequestState.Timeout;
                                // The state is set to Timeout first because StartRequestRecall
                                // only acts from that state.
                                HandleRequestTimeout();
                                yield break;
							}
						}
						else
						{
							requestState = DPBaseWWWRequestState.Running;
							requestStuckTime = 0.0f;
							requestProgress = requestWWW.progress;
						}

						yield return null;
					}

					requestState = DPBaseWWWRequestState.Completed;
					RiseOnRequestDone();
                }
            }

            private void HandleRequestTimeout()
            {
                if( AssertRecallCountBelowLimit() )
                {
                    StartRequestRecall();
                }
                else
                {
                    // Giving up leaves the state at Timeout, not Completed, and drops the WWW
                    // before listeners hear that the request is done.
                    DisposeRequest();
                    RiseOnRequestDone();
                }
            }

            private void DisposeRequest() 
            {
                //clean the WWW instance asynchronously since calling Dispose() directly may cause an exception.
                WWW currentRequestWWW = requestWWW;
                // Copying to a local first means the background disposal targets this WWW even
                // after a retry stores a new one in the field.
                requestWWW = null;
                DPBaseThreadManager.RunAsync
                (
                    () => 
                    {
                        if (currentRequestWWW != null)
                        {
                            currentRequestWWW.Dispose();
                        }
                    }
                );
            }

			void RiseOnRequestDone()
			{
				if(OnRequestDone != null)
				{
					OnRequestDone();
				}
			}
		}

		void StartRequest(DPBaseWWWRequestInternal request)
		{
			if (requestRunningDict.Count >= ConcurentRequestsCount) 
			{
				LogMessage ("Adding a request to the pending list." + "\n Url: " + request.RequestUrl);
				requestPendingList.Add (request);

				return;
			}

			LogMessage ("Starting request." + "\n Url: " + request.RequestUrl);
			// StartCoroutine runs the routine up to its first yield, right after the WWW is
			// created, so OnRequestDone cannot fire before the handler below is attached.
			requestRunningDict.Add (request, StartCoroutine(request.RequestRoutine()));

			// Queued requests get this handler only when later started from the pending list, so
			// each request subscribes once.
			request.OnRequestDone += () => 
				{
					HandleOnRequestDone(request);
				};
		}

		 void StartRequestRecall(DPBaseWWWRequestInternal request)
        {
            LogMessage ("Recalling request." + "\n Url: " + request.RequestUrl);
            // Removing first avoids a duplicate-key exception from Add, since the timed-out
            // request still has an entry.
            requestRunningDict.Remove(request);
            requestRunningDict.Add(request, StartCoroutine(request.RequestRoutine()));
        }

        void TryStartNextPendingRequest()
		{
			if (requestPendingList.Count > 0) {
				LogMessage ("Starting next pending request");

				// Index zero is the oldest entry, so pending requests start in queue order.
				DPBaseWWWRequestInternal nextRequest = requestPendingList [0];
				requestPendingList.RemoveAt (0);
				StartRequest (nextRequest);
			}
		}

		void HandleOnRequestDone(DPBaseWWWRequestInternal request)
		{
			LogMessage ("Request completed." + "\n Url: " + request.RequestUrl);

			requestRunningDict.Remove (request);
			requestPendingList.Remove (request);

			TryStartNextPendingRequest ();
		}

		void StopRequest(DPBaseWWWRequestInternal request)
		{
			LogMessage ("Stopping request." + "\n Url: " + request.RequestUrl);

			Coroutine requestCoroutine = null;
			if (requestRunningDict.TryGetValue (request, out requestCoroutine)) 
			{
				StopCoroutine (requestCoroutine);
				requestRunningDict.Remove (request);
				// Only a running request frees a slot, so only this branch starts the next pending
				// request.
				TryStartNextPendingRequest ();
			}
			else 
			{
				requestPendingList.Remove (request);
			}
		}

		static void LogMessage(string message)
		{
			DPLogger.Log(requesterLogTag, message + "\n");
		}
	}
}
