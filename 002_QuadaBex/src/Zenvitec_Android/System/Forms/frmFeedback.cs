/*
 * Feedback dialog that shows a question and one button per answer, parsed from a
 * "question~answer:answer" string. Choosing an answer stores "question~answer" on the parent
 * on-site form's job, records it, and closes the dialog with OK. Backout is disabled, leaving the
 * answer buttons to close it.
 */
using System;
using System.Collections.Generic;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmFeedback : TsPanelForm
    {
        string mbrSelectedAnswer;
        string mbrQuestion = "";
        List<string> mbrOptions = new List<string>();

        public frmFeedback(TsForm ParentForm, string questionAndOptions) : base(ParentForm, "Feedback", TsPanel.enmBackoutOptions.DisableBackout, true)
        {
            initQuestionsAndOptions(questionAndOptions);
            SetTopLabelLegend(mbrQuestion);
        }

        public void initQuestionsAndOptions(string questionsAndOptionsString)
        {

            // format:  question~answer:answer:answer

            if (!questionsAndOptionsString.Contains("~") ||
                !questionsAndOptionsString.Contains(":"))
            {
                // Input lacking either separator is replaced by a fixed error question with two
                // answers, so the form still has buttons to close it.
                questionsAndOptionsString = "Incorrect Question Format~Error Incorrect Answer Format:Click Here to Continue";
            }

            this.Question = questionsAndOptionsString.Split('~')[0];
            // Everything after the first ~ is the answer list; e.g. "Happy?~Yes:No" gives the
            // question "Happy?" and the answers Yes and No.
            string strOptions = questionsAndOptionsString.Substring((questionsAndOptionsString.IndexOf('~')) + 1);
            string[] optionsArray = strOptions.Split(':');



            if (optionsArray.Length > 0)
            {
                foreach (string option in optionsArray)
                {
                    mbrOptions.Add(option);
                    TsButton answerBtn = new TsButton(option, option, false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
                    // All answer buttons share one handler, which reads the clicked button's
                    // legend to know the answer.
                    answerBtn.Click.AddEventHandler(new mbrButtomListItem_Click(), this);
                    this.Panel.AddObject(answerBtn);
                }
            }


        }

        public string Question
        {
            get { return mbrQuestion; }
            private set { mbrQuestion = value; }
        }

        public string Answer
        {
            get { return mbrSelectedAnswer; }
            set { mbrSelectedAnswer = value; }
        }

        class mbrButtomListItem_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                TsButton clickedBtn = Param1 as TsButton;
                frmFeedback feedbackForm = (frmFeedback)ParentObject;
                feedbackForm.Answer = clickedBtn.getLegend(false);

                frmOnSite parentFormObject = (frmOnSite)feedbackForm.ParentForm;

                parentFormObject.mbrJobStruct.PostSignatureFeedback = feedbackForm.Question + "~" + feedbackForm.Answer;
                // Passed by ref, so any change RecordFeedback makes lands on the parent form's job
                // struct.
                TsJobData.RecordFeedback(ref parentFormObject.mbrJobStruct);

                feedbackForm.SetDialogResult(TsForm.enmDialogResults.OK);
            }
        }
    }
}
