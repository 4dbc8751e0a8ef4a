/*
 * Scopes an object's Tracking flag: BeginTracking sets it true and returns a disposable block
 * whose Dispose sets it false again, so a using statement bounds tracking.
 */
using System;

namespace LannoTo.ORDesigner.Common {
	interface ITracking {
		bool Tracking { get; set; }
	}
	static class ITrackingExtension {
		public static IDisposable BeginTracking(this ITracking ithis) {
			return new TrackingBlock(ithis);
		}
	}
	struct TrackingBlock : IDisposable {
		private readonly ITracking _obj;
		public TrackingBlock(ITracking obj) {
			if (obj == null)
				throw new ArgumentNullException();
			_obj = obj;
			_obj.Tracking = true;
		}
		public void Dispose() {
			if (_obj != null)
				_obj.Tracking = false;
		}
	}
}
