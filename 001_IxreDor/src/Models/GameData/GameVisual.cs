/*
 * Game object with a field-of-view flag, from which the bound Opacity and Blur properties are
 * derived. Setting the flag, or calling UpdateVisual, raises change notifications for both
 * properties so that bindings read them again.
 */
using System.Diagnostics.CodeAnalysis;


namespace IxreDor.Models.GameData
{
    public class GameVisual : GameObject
    {
        private bool _bInFieldOfView = false;

        public virtual bool InFieldOfView
        {
            get { return _bInFieldOfView; }
            set
            {
                // Returns early when the value is unchanged, so no notifications fire.
                if (_bInFieldOfView == value)
                    return;
                _bInFieldOfView = value;
                RaisePropertyChanged("InFieldOfView");
                // Opacity and Blur are computed from the flag, so their notifications must also be
                // raised here.
                RaisePropertyChanged("Opacity");
                RaisePropertyChanged("Blur");
            }
        }

        public double Opacity
        {
            get { return this.GetOpacity(); }
        }
        public double Blur
        {
            get { return this.GetBlur(); }
        }

        public void UpdateVisual()
        {
            this.RaisePropertyChanged("Blur");
            this.RaisePropertyChanged("Opacity");

            // Notifications are raised first, then the subclass hook runs.
            this.OnUpdateVisual();
        }

        protected virtual void OnUpdateVisual()
        {
        }

        protected virtual double GetOpacity()
        {
            // The base rule is fully visible when in view and fully hidden otherwise. Subclasses
            // may override it.
            if (this.InFieldOfView)
                return 1.0;
            else
                return 0;
        }
        protected virtual double GetBlur()
        {
            return 0;
        }
    }
}
