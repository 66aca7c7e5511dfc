/*
 * Shows the progress of the outgoing data queue in a form with a status message, a queue-size
 * label, a sent-count label and an exit button. The constructor records the current queue count as
 * the starting size. When the form is opened from the Connection Settings form, the constructor
 * also starts delivery on a background thread. Show subscribes a handler to the shared five-second
 * timer and Close removes it, so UpdateStatus runs on every tick while the form is open. Each
 * UpdateStatus call works out the sent count from the largest queue size seen and raises
 * QueueEmpty once everything has gone.
 */
using System.Threading;
using static TsPlatform.TsEvent;
using static TsPlatform.TsSystemTimers;

namespace TelveTix
{
    public class frmOutgoingQueue : TsForm
    {
        public delegate void QueueEmptyEventHandler(frmOutgoingQueue sender);
        /// <summary>
        /// UpdateStatus raises this whenever the sent count equals the tracked queue size. Because
        /// that check runs on every five-second tick, subscribers are called again on each tick
        /// while the queue stays empty, and at once if the queue was already empty when the form
        /// opened.
        /// </summary>
        public event QueueEmptyEventHandler QueueEmpty;

        private TsLabel mbrTopLabel = new TsLabel(nameof(mbrTopLabel), "Outgoing Data", 10, 10, 220, 40, true, 10,
            12, TsLabel.enmGravity.Default, false, true);

        private TsLabel mbrMessage = new TsLabel(nameof(mbrMessage), "", 10, 75, 220, 40, true, 10, 12,
            TsLabel.enmGravity.Default, false, true);

        private TsLabel mbrTotalItemsLabel = new TsLabel(nameof(mbrTotalItemsLabel), "", 10, 140, 220, 80, false, 10,
            12, TsLabel.enmGravity.Default, false, true);

        private TsLabel mbrSentItemsLabel = new TsLabel(nameof(mbrSentItemsLabel), "", 10, 205, 220, 80, false, 10, 12,
            TsLabel.enmGravity.Default, false, true);

        private TsButton mbrExitButton;

        /// <summary>
        /// Holds the largest queue count seen since the form was created. It only grows, so the
        /// sent count can be worked out as this value minus the current count.
        /// </summary>
        private int mbrQueueSize;

        private int mbrSentItemsCount;

        private string mbrEmptyQueueMessage;

        private string mbrProcessQueueMessage;

        /// <summary>
        /// One handler instance is used for both subscribing and unsubscribing, so
        /// RemoveEventHandler gets the same object that AddEventHandler got.
        /// </summary>
        private TimerTick mbrDataUpdateHandler = new TimerTick();

        public frmOutgoingQueue(TsForm ParentForm, string message = "") : base(ParentForm, "Outgoing Data")
        {
            // When the parent is the top form, the exit button reads Logon in green. From any
            // other parent it is a grey Back button with an up symbol. In both cases a click
            // closes the form.
            if (ParentForm.GetType() == typeof(frmTop))
            {
                mbrExitButton = new TsButton(nameof(mbrExitButton), 10, 270, 105, 40,
                    TsDrawingEnums.enmButtonColor.Green, "Logon", TsDrawingEnums.enmSymbol.None, true);
            }
            else
            {
                mbrExitButton = new TsButton(nameof(mbrExitButton), 10, 270, 105, 40,
                    TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up, true);
            }

            mbrExitButton.Click.AddEventHandler(Close);
            AddObject(mbrTopLabel);
            AddObject(mbrMessage);
            AddObject(mbrTotalItemsLabel);
            AddObject(mbrSentItemsLabel);
            AddObject(mbrExitButton);
            mbrEmptyQueueMessage = "Queue empty";
            mbrProcessQueueMessage = "Processing queue...";
            mbrSentItemsCount = 0;
            // Snapshot of the queue taken before any delivery this form starts; it is the baseline
            // for the sent count.
            mbrQueueSize = TsCommunications.OutgoingDataQueueCount();
            if (string.IsNullOrEmpty(message))
            {
                mbrMessage.setLegend(mbrProcessQueueMessage);
            }
            else
            {
                mbrMessage.setLegend(message);
            }

            // Fills the labels at once so they are not blank until the first timer tick.
            UpdateStatus();

            //attempt deliver messages immediately if called from the connection settings form.
            if (ParentForm.Name == "Connection Settings")
            {
                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                    TsLogger.LogGeneralLog($"Attempt Deliver being called from {nameof(frmOutgoingQueue)}(). ParentForn = {ParentForm.Name}");

                // Delivery runs on its own thread so the constructor does not wait for it.
                // Progress shows up through the timer-driven UpdateStatus.
                Thread FrmOutgoingQueueThread = new Thread(() =>
                {
                    TsCommunications.AttemptDeliverMessages();
                });
                FrmOutgoingQueueThread.Start();

            }
        }

        public override void Show(bool quietly = false)
        {
            base.Show(quietly);
            // The timer handler is added only after the base form is shown. Close removes it, so a
            // form shown again subscribes again.
            AddTimerTickHandler();
        }

        public override void Close()
        {
            base.Close();
            RemoveTimerTickHandler();
        }

        private void AddTimerTickHandler()
        {
            FormTimer.FiveSecondTick.AddEventHandler(mbrDataUpdateHandler, this);
        }

        private void RemoveTimerTickHandler()
        {
            FormTimer.FiveSecondTick.RemoveEventHandler(mbrDataUpdateHandler);
        }

        private void UpdateStatus()
        {
            var tmpMsg = string.Empty;
            var queuecount = 0;

            queuecount = TsCommunications.OutgoingDataQueueCount();
            tmpMsg = mbrMessage.getLegend(false);

            // Example: a starting size of 5 and a current count of 2 give 3 sent. If the queue
            // later grows to 7, the size becomes 7, so new items add to the total instead of
            // making the sent count negative.
            if (queuecount > mbrQueueSize)
                mbrQueueSize = queuecount;

            mbrSentItemsCount = mbrQueueSize - queuecount;

            // This is true exactly when the current count is 0. With a starting size of 0 it holds
            // on the first call, so the form reports an empty queue straight away.
            if (mbrSentItemsCount == mbrQueueSize)
            {
                tmpMsg = mbrEmptyQueueMessage;
                if (QueueEmpty != null)
                    QueueEmpty(this);
            }
            else if (string.IsNullOrEmpty(tmpMsg))
            {
                // Otherwise the existing legend, such as a message passed to the constructor, is
                // kept. Only a blank legend falls back to the processing text.
                tmpMsg = mbrProcessQueueMessage;
            }

            UpdateUI(tmpMsg, mbrQueueSize, mbrSentItemsCount);
        }

        private void UpdateUI(string message, int queueSize, int sentItemsCount)
        {
            mbrMessage.setLegend(message);
            mbrTotalItemsLabel.setLegend("Queue size: " + queueSize.ToString());
            mbrSentItemsLabel.setLegend("Sent: " + sentItemsCount.ToString());
            // Label visibility follows the message text: the counts are hidden once the
            // empty-queue text is shown, and shown again for any other text.
            if (message == mbrEmptyQueueMessage)
            {
                mbrTotalItemsLabel.Visible = false;
                mbrSentItemsLabel.Visible = false;
            }
            else
            {
                mbrTotalItemsLabel.Visible = true;
                mbrSentItemsLabel.Visible = true;
            }
        }

        private class mbrExitButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((frmOutgoingQueue)ParentObject).Close();
            }
        }

        /// <summary>
        /// Five-second timer callback. ParentObject is the form passed to AddEventHandler, and it
        /// is cast back to reach UpdateStatus.
        /// </summary>
        private class TimerTick : EventHandler
        {
            public override void EventFired()
            {
                ((frmOutgoingQueue)ParentObject).UpdateStatus();
            }
        }
    }
}
