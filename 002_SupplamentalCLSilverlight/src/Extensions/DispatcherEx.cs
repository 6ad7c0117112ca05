/*
 * Delays an action by a given wait, or by 0.1 seconds when none is given. The action is stored in
 * a TaggedDispatchTimer's UserState. One shared static Tick handler stops the timer, unhooks
 * itself and runs the action. The Dispatcher extension overloads ignore the dispatcher they are
 * called on.
 */
using System;
using System.Windows.Threading;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class DispatcherEx
    {
        private static readonly TimeSpan DefaultPostponeWait = TimeSpan.FromSeconds(0.1);

        public static void Postpone(TimeSpan a_wait, Action a_action)
        {
            TaggedDispatchTimer timer = new TaggedDispatchTimer();
            
            timer.Interval = a_wait;
            timer.Tick +=  OnDoPostponedAction;
            timer.UserState = a_action;
            timer.Start();
        }

        public static void Postpone(this Dispatcher a_this, TimeSpan a_wait, Action a_action)
        {
            Postpone(a_wait, a_action);
        }

        public static void Postpone(Action a_action)
        {
            Postpone(DefaultPostponeWait, a_action);
        }

        public static void Postpone(this Dispatcher a_this, Action a_action)
        {
            Postpone(DefaultPostponeWait, a_action);
        }

        private static void OnDoPostponedAction(object sender, EventArgs e)
        {
            TaggedDispatchTimer timer = sender as TaggedDispatchTimer;            
            // Stopping before invoking makes each action run only once, even if it takes longer
            // than the interval.
            timer.Stop();
            timer.Tick -= OnDoPostponedAction;
            Action action =  timer.UserState as Action;
            // A UserState that is null or not an Action makes the tick do nothing.
            if (action != null) action();
        }
    }

    public class TaggedDispatchTimer: DispatcherTimer
    {
        private object _userState;

        public object UserState
        {
            get => _userState;
            set => _userState = value;
        }
    }
}
