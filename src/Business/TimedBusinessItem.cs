/*
 * A built item becomes ready once the duration for its current level has passed since startTime,
 * which is set at build time.
 */
using SimpleJSON;

namespace Business {

	public abstract class TimedBusinessItem : BusinessItem {

		public int startTime;
		public int[] time;
		public bool full;

		protected TimedBusinessItem() {
		}

		public override bool Ready() {
			if (state == State.Built) {
				// Example: startTime 1000 and time[level] 60 make the item ready from time 1060
				// on.
				if (DateTimeUtils.GetCurrentTime() - startTime >= GetTime()) {
					return true;
				}
				return false;
			}
			return false;
		}

		public virtual int GetTime() {
			return time[level];
		}

		public int GetLeftTime() {
			return startTime + GetTime() - DateTimeUtils.GetCurrentTime();
		}

		public override void OnBuildAction() {
			base.OnBuildAction();
			startTime = DateTimeUtils.GetCurrentTime();
		}

		public override void Action() {
			base.Action();
		}

		public override void CloudAction() {
			base.CloudAction();
		}
	}
}
