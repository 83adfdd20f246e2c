/*
 * Drives the tools screen through a simulated phone owned by `Setup`, which each test creates and
 * disposes. The chat test opens a class chat, then checks sending, messages posted to the API
 * showing up through polling, the speech button, catching up after failed polls, and polling
 * stopping once the page is left. The second test checks the dictionary button.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using GallaTra.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GallaTra.Tests
{
    public class ToolsTests
    {
        [Fact]
        public async Task AClassChatLoadsSendsReceivesByTheTimerSpeaksAndStopsWhenLeft()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("tools");
            phone.Tap("btnChatRoom");
            string rooms = phone.Screen();
            Assert.Contains("کلاس K-101 ترم پاییز 1405", rooms);
            Assert.Contains("کلاس A-102 ترم پاییز 1405", rooms);
            // Only the two listed classes may appear; K-095 must not.
            Assert.DoesNotContain("K-095", rooms);

            phone.Tap("btnChat", 1);
            // Re-reads the `CollectionView` items on the UI thread at each call, so every
            // assertion sees the list as it is at that moment.
            List<Chat> Lines() => phone.Run(() => ((IEnumerable<Chat>)phone.Find<CollectionView>("lstChat").ItemsSource).ToList());
            Assert.Equal(new[] { "#155724", "#0c5460", "#0c5460" }, Lines().Select(c => c.TextColor));
            Assert.Equal(new[] { "#d4edda", "#d1ecf1", "#d1ecf1" }, Lines().Select(c => c.BackgroundColor));
            // Opening the chat resets class 101's unread counter.
            Assert.Equal(0, App._teacherClasses.Single(c => c.ClassID == 101).NewChatMsgs);

            // Tapping send with an empty editor adds nothing: only one new `ChatId` appears below.
            phone.Tap("btnSend");
            phone.Type("txtMsg", "See you on Monday.");
            phone.Tap("btnSend");
            Assert.Equal(new long[] { 1, 2, 3, 6 }, Lines().Select(c => c.ChatId));
            Assert.Equal("See you on Monday.", Lines().Last().ChatMsg);
            Assert.Equal("", phone.Run(() => phone.Find<Editor>("txtMsg").Text));

            var student = new { ClassId = 101, StudentId = 503, SenderName = "مینا حسینی", SendDate = System.DateTime.Now, ChatMsg = "Thank you!" };
            Assert.True((await new HttpClient().PostAsJsonAsync(App._BaseApiUrl + "api/Chat/SetChatMsg", student)).IsSuccessStatusCode);
            // Waits past a poll so the timer fetches the posted message, and `WaitIdle` lets the
            // UI apply it.
            await Task.Delay(1500);
            phone.WaitIdle();
            Assert.Equal(new[] { "See you on Monday.", "Thank you!" }, Lines().Skip(3).Select(c => c.ChatMsg));
            Assert.Equal("#0c5460", Lines().Last().TextColor);

            // Speech on the newest line records exactly one speak action on the fake device.
            phone.Tap("btnSpeech", 5);
            Assert.Equal(new[] { "speak Thank you!" }, PhoneDevice.Actions);

            // While polls fail and then are dropped, another message is posted; once failures
            // stop, the list catches up to IDs 7 and 8 without duplicates.
            setup.Failing = "Chat/GetChatMsgs";
            await Task.Delay(1500);
            phone.WaitIdle();
            setup.Dropped = true;
            Assert.True((await new HttpClient().PostAsJsonAsync(App._BaseApiUrl + "api/Chat/SetChatMsg", student)).IsSuccessStatusCode);
            await Task.Delay(1500);
            phone.WaitIdle();
            setup.Failing = null;
            await Task.Delay(1500);
            phone.WaitIdle();
            Assert.Equal(new long[] { 1, 2, 3, 6, 7, 8 }, Lines().Select(c => c.ChatId));

            phone.Back();
            int Polls()
            {
                lock (setup.Requests)
                    return setup.Requests.Count(path => path.EndsWith("Chat/GetChatMsgs"));
            }
            int polls = Polls();
            await Task.Delay(3500);
            // After leaving the chat, at most one in-flight poll may still arrive within 3.5
            // seconds.
            Assert.InRange(Polls(), polls, polls + 1);
        }

        [Fact]
        public void TheDictionaryOpensTheTranslator()
        {
            using var setup = new Setup();
            setup.Phone.Go("tools");
            setup.Phone.Tap("btnDictionary");
            Assert.Contains("== مترجم متن آنلاین ==\nweb WViewer https://translate.google.com/#view=home&op=translate&sl=en&tl=fa", setup.Phone.Screen());
        }
    }
}
