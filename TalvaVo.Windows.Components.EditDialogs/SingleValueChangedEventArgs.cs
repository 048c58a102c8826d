/*
 * Passes a value to event handlers together with an OK-enabled flag. Handlers may replace the
 * value only when the object was built with allowValueChange true, and ValueWasChanged then
 * reports whether a replacement happened.
 */
namespace TalvaVo.Windows.Components.EditDialogs {
    public class SingleValueChangedEventArgs {

        private bool allowValueChange;
        private object firstValue;
        private bool okEnabled;
        private bool valueWasChanged;

        /// <summary>
        /// The shorter constructors default to OK enabled and to value changes not allowed, which
        /// makes FirstValue effectively read-only.
        /// </summary>
        public SingleValueChangedEventArgs(object val) : this(val, true,false) {
        }

        public SingleValueChangedEventArgs(object val, bool okEnabled) : this(val, okEnabled, false) {
        }

        public SingleValueChangedEventArgs(object val, bool okEnabled, bool allowValueChange) {
            this.allowValueChange = allowValueChange;
            this.okEnabled = okEnabled;
            this.firstValue = val;
            this.valueWasChanged = false;
        }

        public bool AllowValueChange {
            get {
                return allowValueChange;
            }
        }

        public object FirstValue {
            get {
                return firstValue;
            }
            set {
                // != on object compares references, so a newly boxed value equal to the old one
                // still counts as a change. Once valueWasChanged is true, it is never reset.
                if (allowValueChange && (firstValue != value)) {
                    firstValue = value;
                    valueWasChanged = true;
                }
            }
        }

        public bool OkEnabled {
            get {
                return okEnabled;
            }
            set {
                okEnabled = value;
            }
        }

        public bool ValueWasChanged {
            get {
                return valueWasChanged;
            }
        }
    }
}
