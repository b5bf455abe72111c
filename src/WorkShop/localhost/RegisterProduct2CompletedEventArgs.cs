namespace WorkShop.localhost {
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Completion data of the web service call: the call's results, or its error or
    /// cancellation.
    /// </summary>
    public partial class RegisterProduct2CompletedEventArgs : AsyncCompletedEventArgs {

        private object[] results;

        internal RegisterProduct2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The call's return value; rethrows the call's error, or throws if it was cancelled.
        /// </summary>
        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return this.results[0];
            }
        }
    }
}
