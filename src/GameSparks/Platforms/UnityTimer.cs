using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Platforms
{
	public class TimerController
	{
		private long timeOfLastUpdate;
		private List<IControlledTimer> timers = new List<IControlledTimer>();

		public TimerController()
		{
		}

		public void Initialize()
		{
			this.timeOfLastUpdate = DateTime.UtcNow.Ticks;
		}

		public void Update()
		{
			// Ticks are 100 ns units. Every timer receives the same delta since the previous call.
			long ticksSinceLastUpdate = DateTime.UtcNow.Ticks - timeOfLastUpdate;
			this.timeOfLastUpdate += ticksSinceLastUpdate;

			// Iterates over a copy so that a callback calling Stop, which removes a timer from the
			// list, does not break the loop.
			foreach(var timer in timers.ToArray())
			{
				timer.Update(ticksSinceLastUpdate);
			}
		}

		public void AddTimer(IControlledTimer timer)
		{
			this.timers.Add(timer);
		}

		public void RemoveTimer(IControlledTimer timer)
		{
			this.timers.Remove(timer);
		}
	}

	public class UnityTimer : IControlledTimer, IGameSparksTimer
	{	
		Action callback;
		int interval;
		
		long elapsedTicks;

		bool running;

		private TimerController controller;

		public UnityTimer()
		{

		}

		public void SetController(TimerController controller)
		{
			this.controller = controller;
			this.controller.AddTimer(this);
		}

		public void Initialize(int interval, Action callback)
		{
			this.callback = callback;
			this.interval = interval;
			this.running = true;
		}

		public void Trigger()
		{
		}
		
		public void Stop()
		{
			this.running = false;
			this.callback = null;
			// SetController must have been called first, because controller is null until then.
			this.controller.RemoveTimer(this);
		}

		public void Update(long ticks)
		{
			if(this.running)
			{
				this.elapsedTicks += ticks;
				// The interval is in milliseconds and the ticks are 100 ns units. Fires at most once
				// per Update and carries the overshoot. With an interval of 100 ms and 250 ms
				// elapsed, it fires once and leaves 150 ms. An exactly equal value does not fire.
				if(this.elapsedTicks > this.interval * TimeSpan.TicksPerMillisecond)
				{
					this.elapsedTicks -= this.interval * TimeSpan.TicksPerMillisecond;
					if(this.callback != null)
					{
						this.callback();
					}
				}
			}
		}
	}
}
