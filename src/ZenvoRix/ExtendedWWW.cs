using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// Extends WWW class to add a maximum loading time and number of retries. 
	/// 
	/// Once the url has been set, the object will be returned. After each frame loop, it 
	/// keeps checking weather its reached its end of loaded data. When it is done, it will
	/// return the data immediately. Otherwise it will time out in the number of seconds specified 
	/// and try to reload. After the number of maximum retries has been reached then it will return a 
	/// time out error.
	/// </summary>
	
	internal class ExtendedWWW : ScriptableObject
	{
		private WWW www;
		private float timeSpent;
		private string error;
		private int retries;
		private string url;

		/// <summary>
		/// timeOut is seconds per attempt, and maxRetries counts the attempts made after the first
		/// one.
		/// </summary>
		public float timeOut = 3.0f;
		public int maxRetries = 8;
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedWWW"/> class.
		/// </summary>
		public ExtendedWWW (string _url) {
			/* Set the url in the constructor and set the www */
			url = _url;
			
			// The first request starts right away, and isDone must be polled once per frame for
			// the timeout to advance.
			www = new WWW(url);
		}
		
		/// <summary>
		/// Gets the error if it occurred while attempting a url.
		/// </summary>
		public string Error {
			get {
				return error;
			}
		}
		
		/// <summary>
		/// Gets the raw bytes from the data
		/// </summary>
		/// <value>The bytes downloaded</value>
		public byte[] Bytes {
			get {
				return www.bytes;
			}
		}
		
		/// <summary>
		/// Determines whether this request is done and got the data.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is done; otherwise, <c>false</c>.
		/// </returns>
		public bool isDone () {
			bool returnBool = false;
			
			// Time only accumulates when isDone is called, and it uses scaled deltaTime, so it
			// stops while timeScale is zero.
			timeSpent += Time.deltaTime;
			
			// done, return true and finish
			if ( www.isDone ) {
				returnBool = true;
				// Bytes is only meaningful once this has returned true and Error is empty.
				error = www.error;
			} else if ( timeSpent > timeOut ) {
			// timed out and need to retry, or finally time out error
				www.Dispose();
				// With the defaults this gives up after 9 attempts, which is roughly 27 seconds of
				// polling.
				if ( retries >= maxRetries ) {
					error = "Timed out";
					returnBool = true;
				} else {
					retries++;
					timeSpent = 0.0f;
					www = new WWW(url);
				}
			}
			// otherwise still trying
			return returnBool;
		}
		
	}
}
