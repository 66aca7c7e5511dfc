using System;
using System.IO;
using System.Linq;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Messages, missed calls, SMS and e-mail, contacts and the in-call screen, through the app on a device of its own
    /// process (HostProcess): ACMEHAUL rcaller (two office messages), Lockdown installed (it relays calls and SMS to the app).</summary>
    [Collection("Communication")]
    public sealed class CommunicationTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public CommunicationTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        /// <summary>rdialler (or rcaller, who has the office messages) on the main menu, with Lockdown installed (and chosen as the home screen).</summary>
        void LogOn(bool lockdownHome = false, bool messages = false)
        {
            device.LogOn(messages ? "rcaller" : "rdialler", messages ? "1313" : "1314", "acmehaul");
            Run("install com.NorreLio Lockdown");
            if (lockdownHome) Run("home com.NorreLio");
        }

        /// <summary>Taps the view once the screen shows it.</summary>
        void TapShown(string view)
        {
            Until(view);
            Tap(view);
        }

        /// <summary>Types the text on the keyboard screen and taps OK.</summary>
        void Keyboard(string text)
        {
            Until("activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel " + text));
            Tap("mbrOkButton");
        }

        /// <summary>Lets the device run until screen shows the text (at most the given seconds); returns that screen.</summary>
        string Await(string text, int seconds)
        {
            string screen = "";
            for (int i = 0; i < seconds && !(screen = Run("screen")).Contains(text); i++) Run("wait 1000");
            Assert.Contains(text, screen);
            return screen;
        }

        [Fact]
        public void OfficeMessageAndSmsReadRepliedAndKeptByDay()
        {
            LogOn(messages: true);
            Await("form: frmAlert \"You have new messages\"", 150);
            Assert.Equal("", Run("sms 07700900333 Yard gate is open"));
            Tap("mbrViewButton");
            TapShown("New Messages");
            Assert.Contains("Button \"Call the office when you reach Northport\"", Until("Button \"Yard gate is open\""));
            Tap("Call the office when you reach Northport");
            Until("form: frmMessage \"Message\"");
            Until("mbrTopLabel TextView \"Message from traffic@acmehaul.example\"");
            Tap("Options");
            TapShown("Reply");
            Keyboard("On my way now");
            Until("mbrLabel TextView \"Message Reply has been sent\"");
            Tap("OK");
            TapShown("mbrUpButton");
            Assert.Contains("Button \"Old Messages\"", Until("form: frmMessages"));
            Tap("Old Messages");
            TapShown(DateTime.Now.ToString("dd MMMM yyyy"));
            var day = Until("form: frmOldMessagesForDay");
            Assert.Contains("Button \"Yard gate is open\"", day);
            Assert.Contains("Button \"Call the office when you reach Northport\"", day);
            Assert.Contains("EmailAddress=traffic@acmehaul.example&", device.Received("SendOutgoingMessage", "isReadReceipt=True&MessageID=13001&"));
            Assert.Contains(Directory.GetFiles(server.Received, "*_SendOutgoingMessage.txt").Select(File.ReadAllText),
                r => r.Contains("EmailAddress=traffic@acmehaul.example&messageInfo=Message%20from%20Rhea%20Caller&MessageText=On%20my%20way%20now&"));
            // An office message whose text holds a colon: listed, shown and read-receipted whole, not cut at the colon
            Run("push body=13003:Message from traffic@acmehaul.example: Gate opens at 11:30 today");
            Await("form: frmAlert \"You have new messages\"", 60);
            Tap("mbrViewButton");
            TapShown("New Messages");
            TapShown("Gate opens at 11:30 today");
            Until("mbrMainMessage TextView \"Gate opens at 11:30 today\"");
            Assert.Contains("%20Original%20message:%20%0AGate%20opens%20at%2011:30%20today&", device.Received("SendOutgoingMessage", "isReadReceipt=True&MessageID=13003&"));
        }

        [Fact]
        public void MissedCallsFromLockdownCalledBackAndDeletedAndVoicemail()
        {
            LogOn(lockdownHome: true);
            TapShown("Contacts");
            TapShown("Contact List");
            Until("Button \"Acme Traffic Office\"");
            Tap("mbrUpButton");
            TapShown("mbrUpButton");
            Until("form: frmMainMenu");
            foreach (var number in new[] { "07700 900001", "07700900555" })
            {
                Run("call ringing " + number + "\nwait 1000");
                Run("call idle\nwait 1000");
            }
            TapShown("Messages");
            TapShown("Missed Calls");
            var calls = Until("form: frmMissedCalls");
            Assert.Contains("Button \"07700900555\"", calls);
            Assert.Contains("Button \"Acme Traffic Office\"", calls);
            Tap("07700900555");
            Until("Missed call from 07700900555 on ");
            Tap("Call");
            Assert.Contains("intent: Intent { act=android.intent.action.DIAL dat=tel:07700900555 }", Await("intent: ", 20));
            Tap("Acme Traffic Office");
            Until("Missed call from Acme Traffic Office on ");
            Tap("Options");
            TapShown("Delete");
            Until("form: frmMessages");
            Tap("Delete Missed Calls");
            Until("Are you sure you want to delete all missed calls?");
            Tap("Delete");
            TapShown("Messages");
            TapShown("Missed Calls");
            Until("No missed calls found");
            device.Boot(restart: true); // Lockdown installed when the app starts: it listens to the phone's state
            Until("form: frmMainMenu");
            Run("voicemail on");
            TapShown("Messages");
            TapShown("Voicemails");
            Until("Unable to access voicemail, unknown network.");
            // A missed call, then a call made: the missed caller is listed under Missed Calls, not under Received Calls
            Run("call ringing 07700900555\nwait 1000");
            Run("call idle\nwait 1000");
            Run("call offhook 01632960001\nwait 1000");
            Run("call idle\nwait 1000");
            TapShown("OK");
            TapShown("Missed Calls");
            Assert.Contains("Button \"07700900555\"", Until("form: frmMissedCalls"));
            Tap("mbrUpButton");
            TapShown("mbrUpButton");
            TapShown("Contacts");
            TapShown("Received Calls");
            var received = Until("form: frmCalls \"Received Calls\"");
            Assert.DoesNotContain("07700900555", received);
            Assert.Contains("No calls found", received);
        }

        [Fact]
        public void SmsThroughLockdownAndEmailToAContact()
        {
            LogOn(lockdownHome: true);
            TapShown("Messages");
            TapShown("Send SMS");
            TapShown("Acme Workshop");
            TapShown("Send SMS");
            Keyboard("Trailer is ready");
            Assert.Contains("cmp=com.NorreLio/com.NorreLio.Activities.SendSMS (has extras) } SMS_SEND_DATA_LOCKDOWN=SMS To 07700 900002: Trailer is ready",
                Await("intent: ", 20));
            Tap("mbrUpButton");
            TapShown("Send Email");
            TapShown("Acme Traffic Office");
            TapShown("Send Email");
            Keyboard("Delivered at Brightmart");
            Until("mbrLabel TextView \"Message has been sent\"");
            Assert.Contains("EmailAddress=traffic@acmehaul.example&", device.Received("SendOutgoingMessage", "MessageText=Delivered%20at%20Brightmart"));
        }

        [Fact]
        public void CompanyContactsAndAUserContactNewEditedDialledDeleted()
        {
            LogOn();
            TapShown("Contacts");
            TapShown("New Contact");
            device.Type("Enter Name", "Dave Yard Manager");
            TapShown("Save");
            Until("A contact requires a name and at least one other field to be entered");
            Tap("OK");
            device.Type("Enter Mobile Number", "07700900444");
            TapShown("Save");
            TapShown("Contact List");
            var list = Until("Button \"Dave Yard\"");
            Assert.Contains("Button \"Acme Traffic Office\"", list);
            Assert.Contains("Button \"Acme Workshop\"", list);
            Tap("Dave Yard");
            TapShown("Edit");
            device.Type("07700900444", "07700900445");
            TapShown("Save");
            TapShown("Contact List");
            TapShown("Dave Yard");
            TapShown("Dial Mobile");
            Assert.Contains("intent: Intent { act=android.intent.action.DIAL dat=tel:07700900445 }", Await("intent: ", 20));
            Tap("Delete");
            Until("Are you sure you want to delete this contact?");
            Tap("Delete");
            Until("form: frmContactList");
            Tap("mbrUpButton");
            TapShown("Recently Dialled");
            Assert.Contains("Button \"07700900445\"", Until("form: frmCalls"));
            Tap("mbrUpButton");
            TapShown("Contact List");
            Assert.DoesNotContain("Dave Yard", Until("Button \"Acme Workshop\""));
        }

        [Fact]
        public void InCallScreenWhileACallLastsWithLockdownHome()
        {
            LogOn(lockdownHome: true);
            TapShown("Contacts");
            Until("form: frmContactOptions");
            Run("call ringing 07700900777\nwait 1000");
            Run("call offhook");
            Assert.Contains("tv_ScreenTitle TextView \"You are currently in a call to: 07700900777\"", Until("activity: Act_InCall"));
            Tap("Return to Call");
            Assert.Contains("intent: Intent { act=android.intent.action.CALL_BUTTON }", Until("intent: "));
            Run("call idle");
            Until("activity: Act_ButtonList\nform: frmContactOptions");
        }

        /// <summary>The checks the message, call, SMS and contact tests rest on: an SMS spoken (Speak Messages enabled), answered through the SMS app and named from the contacts, delete one and all
        /// messages with their confirmations, a search that finds nobody, and no e-mail once logged off.</summary>
        [Fact]
        public void Checks_SmsReplyDeletesSearchAndEmailWhenLoggedOff()
        {
            LogOn();
            TapShown("More");
            TapShown("Settings");
            TapShown("Sound");
            TapShown("Disable Speech");
            TapShown("Enable");
            Until("Button \"Enable Speech\"");
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Tap("mbrUpButton");
            Until("form: frmMainMenuMore");
            Tap("Back");
            Until("form: frmMainMenu \"Zenvitec\"");
            Run("sms 07700900333 Yard gate is open");
            Run("wait 1000");
            Run("sms 07700900002 Trailer at bay 4");
            TapShown("Messages");
            TapShown("New Messages");
            Until("Button \"Yard gate is open\"");
            TapShown("Trailer at bay 4");
            Until("spoken: Trailer at bay 4");
            Until("mbrTopLabel TextView \"SMS from 07700900002 <Acme Workshop>\"");
            Tap("mbrBackButton");
            TapShown("Yard gate is open");
            TapShown("Options");
            TapShown("Reply");
            Keyboard("Thanks");
            Assert.Contains("intent: Intent { act=android.intent.action.VIEW dat=sms:07700900333 (has extras) } sms_body=Thanks", Await("intent: ", 20));
            TapShown("Trailer at bay 4");
            TapShown("Options");
            TapShown("Delete");
            Until("Are you sure you want to delete this message?");
            Tap("Delete");
            TapShown("Messages");
            TapShown("Delete Messages");
            Until("Are you sure you want to delete all messages?");
            Tap("Delete");
            TapShown("Messages");
            Assert.DoesNotContain("New Messages", Until("form: frmMessages"));
            Tap("mbrUpButton");
            TapShown("Contacts");
            TapShown("Search Contacts");
            Keyboard("Nobody");
            Until("No contacts found");
            Tap("mbrUpButton");
            TapShown("mbrUpButton");
            TapShown("Logoff");
            TapShown("Enter Night Out");
            TapShown("No");
            TapShown("Logoff");
            TapShown("Options");
            TapShown("Contacts");
            TapShown("Contact List");
            TapShown("Acme Traffic Office");
            TapShown("Send Email");
            Until("Emails cannot be sent when you are not Logged On");
        }
    }
}
