using System.Collections.Concurrent;
using System.IO.IsolatedStorage;
using System.Net;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using PhoneStandIn;
using Servers;
using SkiaSharp;
using System.Windows.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SnapAndTapCollage.Tests
{
    /// <summary>Each test starts from an empty store, fresh statics, a clean device log and its own
    /// stand-in servers, reached as the HTTP proxy.</summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly WebApplication Server;
        protected readonly ServerData Data;
        protected readonly string PromoFolder = Directory.CreateTempSubdirectory("promo").FullName;

        protected PhoneTest()
        {
            foreach (Type type in StaticTypes)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            SetPaid(false);
            // A download the test before left running may still be writing its file.
            Until(() => { try { Store.Remove(); return true; } catch (IsolatedStorageException) { return false; } }, "an empty store");
            Device.Reset();
            Device.PicturesFolder = Directory.CreateTempSubdirectory("pictures").FullName;
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "promo")))
                File.Copy(file, Path.Combine(PromoFolder, Path.GetFileName(file)));
            Server = Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--PromoFolder", PromoFolder }, out Data);
            Server.StartAsync().Wait();
            var proxy = new WebProxy(Server.Urls.First());
            WebRequest.DefaultWebProxy = proxy;
            HttpClient.DefaultProxy = proxy;
        }

        private static readonly Type[] StaticTypes = { typeof(DorlaTor.Promo.PromoHelper), typeof(Settings) };

        /// <summary>Starts the app as the emulator does: its App, and its RootFrame navigated to the
        /// manifest's default task page.</summary>
        protected static App StartApp()
        {
            var app = new App();
            Device.Launch(app.RootFrame);
            return app;
        }

        public void Dispose() { Server.StopAsync().Wait(); }

        protected static IsolatedStorageFile Store { get { return IsolatedStorageFile.GetUserStoreForApplication(); } }

        /// <summary>The text of a file in the app's isolated store.</summary>
        protected static string StoreText(string path)
        {
            using (var s = Store.OpenFile(path, FileMode.Open)) return new StreamReader(s).ReadToEnd();
        }

        protected static void SetPaid(bool paid)
        {
            typeof(Microsoft.Phone.Marketplace.LicenseInformation).GetField("Paid", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, paid);
        }

        /// <summary>A photo of the given size, made for the test.</summary>
        protected static string Photo(int width, int height)
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory("photo").FullName, "photo.jpg");
            using (var bitmap = new SKBitmap(width, height))
            using (var file = File.Create(path))
            {
                bitmap.Erase(SKColors.Teal);
                bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).SaveTo(file);
            }
            return path;
        }

        /// <summary>Taps the template's thumbnail on MainPage.</summary>
        protected static void OpenEditor(string template)
        {
            Device.Tap(Device.Descendants(Device.Page).OfType<Viewbox>().First(v => (string)v.Tag == template));
        }

        protected static Canvas Collage { get { return (Canvas)Device.Find<Viewbox>("CollageViewbox").Child; } }

        protected static Border Frame(string name)
        {
            return Collage.Children.Cast<Border>().Single(b => ((TemplateImage)b.Tag).Name == name);
        }

        /// <summary>Awaits a condition that an asynchronous completion makes true, with a time-out.</summary>
        protected static void Until(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline) Assert.Fail("Timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>Runs the action under a context that queues what it posts (a WebClient's completion),
        /// then awaits the first posted completion and runs it here.</summary>
        protected static void RunPosted(Action action)
        {
            var queued = new QueueContext();
            SynchronizationContext before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(queued);
            try { action(); } finally { SynchronizationContext.SetSynchronizationContext(before); }
            Assert.True(queued.Posted.TryTake(out Action completion, TimeSpan.FromSeconds(20)), "no completion was posted");
            completion();
        }

        private class QueueContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) { Posted.Add(() => d(state)); }
            public override void OperationStarted() { }
            public override void OperationCompleted() { }
        }
    }
}
