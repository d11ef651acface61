/*
 * A timed business that grants one heart when actioned. If the heart limit is reached, it opens a
 * lives-full popup and gives nothing; either way the base timed Action runs afterwards.
 */
using System;

namespace Business
{
	public class LivesTimedActionBusiness : TimedActionBusiness
	{
		public override void Action()
		{
			if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached())
			{
				AddLife();
			}
			else
			{
				MonoSingleton<UIMainController>.Instance.GetWindow<UILivesFullPopup>("LivesFullPopup").OpenPopup(delegate
				{
				});
			}
			base.Action();
		}

		public void AddLife()
		{
			MonoSingleton<GameController>.Instance.AddHearts(1);
			// The timer restarts only when a heart is granted; the limit-reached branch leaves
			// startTime untouched.
			startTime = DateTimeUtils.GetCurrentTime();
			activeCloud = false;
		}

		public override bool Ready()
		{
			return base.Ready();
		}

		public override void CloudAction()
		{
			Action();
		}
	}
}
