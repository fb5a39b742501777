// Stand-in only, not an Android API: the phone's side of the Android stand-in. The app's main
// thread (a message loop that is also its SynchronizationContext), the screen's text output, the
// prompt that is open, and the app's end. stubs/Device drives it.
using System.Threading.Channels;

namespace StandIn
{
    public static class Phone
    {
        static readonly Channel<Action> MainQueue = Channel.CreateUnbounded<Action>();
        static readonly TaskCompletionSource Ended = new(TaskCreationOptions.RunContinuationsAsynchronously);
        static Thread _mainThread;
        static bool _ending;

        /// <summary>Where the screen and whatever opens on it are written.</summary>
        public static TextWriter Display = Console.Out;
        public static Prompt OpenPrompt { get; private set; }
        public static DateTime LastActivity { get; private set; } = DateTime.UtcNow;
        public static Task End => Ended.Task;
        /// <summary>Raised once, just before the app ends.</summary>
        public static event Action Ending;

        /// <summary>The folder that stands for external storage: EXTERNAL_STORAGE, else ~/sdcard.</summary>
        public static string StorageRoot => System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
            ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "sdcard");

        public static bool OnMainThread => Thread.CurrentThread == _mainThread;

        public static void Post(Action action) => MainQueue.Writer.TryWrite(action);

        /// <summary>
        /// Creates the activity with the intent, runs its OnCreate and then the main loop on the
        /// calling thread until the app ends.
        /// </summary>
        public static void Launch(Type activityType, Android.Content.Intent intent)
        {
            _mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            Post(() =>
            {
                var activity = (Android.App.Activity)Activator.CreateInstance(activityType);
                activity.Intent = intent;
                activity.PerformCreate();
            });
            while (!End.IsCompleted && MainQueue.Reader.WaitToReadAsync().AsTask().Result)
                while (!End.IsCompleted && MainQueue.Reader.TryRead(out var action))
                {
                    action();
                    LastActivity = DateTime.UtcNow;
                }
        }

        public static void EndApp()
        {
            if (_ending) return;
            _ending = true;
            // The last screen shows the updates that the app posted before it ended.
            for (var pending = OnMainThread ? MainQueue.Reader.Count : 0; pending > 0 && MainQueue.Reader.TryRead(out var action); pending--)
                action();
            Ending?.Invoke();
            Ended.TrySetResult();
            MainQueue.Writer.TryComplete();
        }

        /// <summary>Opens a prompt on the screen; its task gives the button the user pressed.</summary>
        public static Task<string> Ask(string title, string message, params string[] buttons)
        {
            var prompt = new Prompt(title, message, buttons.Where(b => b != null).ToArray());
            OpenPrompt = prompt;
            Display.WriteLine($"[prompt] {prompt}");
            return prompt.Answered.Task;
        }

        public sealed class Prompt(string title, string message, string[] buttons)
        {
            public string Title = title, Message = message;
            public string[] Buttons = buttons;
            internal readonly TaskCompletionSource<string> Answered = new();

            public override string ToString() => $"{Title}: {Message} ({string.Join(" | ", Buttons)})";

            public bool Answer(string button)
            {
                if (OpenPrompt != this || !Buttons.Contains(button)) return false;
                OpenPrompt = null;
                Answered.SetResult(button);
                return true;
            }
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => Phone.Post(() => callback(state));
        }
    }
}
