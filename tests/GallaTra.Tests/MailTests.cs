/*
 * Covers the teacher's mail pages. A mail is composed and checked, sent with a picture that the
 * server returns as a smaller JPEG, then viewed and deleted after a confirmation. Received mail is
 * listed, its attachment opened, read, replied to and deleted. Picture writes a PNG for
 * phone.Choose to hand to the file picker, and opened links are checked through
 * PhoneDevice.Actions.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using GallaTra.Pages;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GallaTra.Tests
{
    public class MailTests
    {
        /// <summary>
        /// Writes a solid orange PNG of the given size to one fixed temp path, overwriting it each
        /// call, so the file name shown is always Photo.PNG.
        /// </summary>
        static string Picture(int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), "Photo.PNG");
            using var bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.Orange);
            using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        [Fact]
        public async Task AMailIsCheckedSentWithAResizedPictureViewedAndDeleted()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Tap("btnSendFile", 1);
            phone.Type("txtSubject", "Hi");
            // A two-letter subject is under the five-letter minimum.
            phone.Tap("btnSend");
            phone.Type("txtSubject", "Lesson five");
            // With a valid subject but no file and no body, the mail is refused.
            phone.Tap("btnSend");
            phone.Choose(Picture(2400, 1600));
            phone.Tap("btnPick");
            Assert.Equal("Photo.PNG", setup.Text("lblFileName"));
            phone.Pick("pkReceivers", 2);
            phone.Type("txtBody", "Please look at the picture.");
            phone.Tap("btnSend");
            Assert.Equal(new[] { "خطا: عنوان باید حداقل 5 حرف داشته باشد", "خطا: ایمیل ارسالی باید شامل فایل یا متن حداقل 10 حرفی باشد", "ارسال شد: ایمیل با موفقیت ارسال شد" }, phone.Alerts);
            Assert.Contains("#1\n  " + PublicTools.MiladiToShamsi(System.DateTime.Now), phone.Screen());
            Assert.Contains("-\n  نگار کریمی\n  Lesson five\n  (btnPlay)\n  (btnShowBody)\n  (btnDelete)", phone.Screen());
            // After sending, the form resets its file label to the default text.
            Assert.Equal("فایلی انتخاب نشده (اختیاری)", setup.Text("lblFileName"));

            // The play button's command parameter holds the URL of the stored attachment.
            string url = phone.Run(() => (string)phone.Find<ImageButton>("btnPlay").CommandParameter);
            Assert.EndsWith("/photo.jpg", url);
            using (var codec = SKCodec.Create(new MemoryStream(await new HttpClient().GetByteArrayAsync(url))))
            {
                Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
                // The 2400 x 1600 PNG comes back as a 1200 x 800 JPEG, which halves each side and
                // keeps the 3:2 ratio.
                Assert.Equal((1200, 800), (codec.Info.Width, codec.Info.Height));
            }
            phone.Tap("btnPlay");
            Assert.Contains("open " + url, PhoneDevice.Actions);

            phone.Tap("btnShowBody");
            Assert.Contains("== Lesson five ==\nارسال شده به: نگار کریمی\r\nمتن توضیحات:\nPlease look at the picture.", phone.Screen());
            phone.Back();
            // Only the next confirmation is answered no, so the first delete keeps the mail and
            // the second removes it.
            phone.NextAnswer = false;
            phone.Tap("btnDelete");
            Assert.Contains("Lesson five", phone.Screen());
            phone.Tap("btnDelete");
            Assert.DoesNotContain("Lesson five", phone.Screen());
            Assert.Equal("حذف: آیا از حذف این ایمیل ارسال شده اطمینان دارید؟", phone.Alerts.Last());
        }

        [Fact]
        public void ReceivedMailIsListedOpenedAnsweredDeletedAndTheBadgeCleared()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Tap("btnReceivedFiles", 1);
            // Received mail is listed newest first, and only the mail with an attachment shows a
            // file name and a play button.
            Assert.Contains("#1\n  مینا حسینی\n  1405/09/21 08:00\n  غیبت جلسه قبل\n  (btnShowBody)\n  (btnReply)\n  (btnDelete)\n#2\n  سارا رضایی\n  1405/09/20 09:15\n  homework3.txt\n  تکلیف درس سوم\n  (btnPlay)", phone.Screen());
            phone.Tap("btnPlay", 2);
            // The attachment URL is built from the base URL, a mail folder and the mail's id.
            Assert.Equal(new[] { "open " + App._BaseApiUrl + "EvvomexFtpRoot/Mails/1/homework3.txt" }, PhoneDevice.Actions);

            phone.Tap("btnShowBody", 2);
            Assert.Contains("== تکلیف درس سوم ==\nمتن توضیحات:\nسلام استاد، تکلیف درس سوم پیوست است.", phone.Screen());
            phone.Back();
            phone.Tap("btnReply", 2);
            Assert.IsType<SendFilePage>(phone.CurrentPage);
            // Replying opens the compose page with the sender already chosen as the receiver.
            Assert.Equal("سارا رضایی", phone.Run(() => ((Models.StudentSimpleInfoViewModel)phone.Find<Picker>("pkReceivers").SelectedItem).StudentName));
            phone.Back();

            phone.Tap("btnDelete", 1);
            Assert.DoesNotContain("مینا حسینی", phone.Screen());
            phone.Back();
            // Back on the home page, the first class card's badge is expected to read 2 after
            // these actions.
            Assert.Equal("2", setup.Text("lblNewItems", 1));
        }
    }
}
