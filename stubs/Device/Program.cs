// Stand-in for the phone. Launches the app's main activity (the class marked
// [Activity(MainLauncher = true)]) with the extras given as `--es Key Value`, as `am start` does,
// prints each prompt as it opens and the screen on `look` and before the app ends, and takes the
// user's lines from standard input:
//   tap <text>     taps the button or toolbar item with that text
//   answer <text>  presses that button of the open prompt
//   look           prints the screen
// Each line waits until it can apply. At the end of the input the user leaves the phone alone:
// once the app has been idle for three seconds it is closed. Exits 0 when the app has ended.
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using StandIn;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

return PhoneDevice.Run(args, Console.In);

public static class PhoneDevice
{
    public static int Run(string[] args, TextReader input)
    {
        var intent = new Intent(Intent.ActionMain);
        for (var i = 0; i + 2 < args.Length; i += 3)
            if (args[i] == "--es")
                intent.PutExtra(args[i + 1], args[i + 2]);
        Phone.Ending += () => Phone.Display.Write(Screen());
        Phone.Post(() => new Thread(() => ReadLines(input)) { IsBackground = true }.Start());
        Phone.Launch(FindLauncher(), intent);
        return 0;
    }

    static Type FindLauncher() =>
        Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
            .Select(TryLoad)
            .Where(a => a != null && a.GetReferencedAssemblies().Any(r => r.Name == typeof(Activity).Assembly.GetName().Name))
            .SelectMany(a => a.GetTypes())
            .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

    static Assembly TryLoad(string path)
    {
        try { return Assembly.LoadFrom(path); }
        catch (BadImageFormatException) { return null; }
    }

    static void ReadLines(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null && !Phone.End.IsCompleted)
        {
            var words = line.Split(' ', 2);
            while (!OnMain(() => Apply(words[0], words.ElementAtOrDefault(1)?.Trim())) && !Phone.End.IsCompleted)
                Thread.Sleep(50);
        }
        while (!Phone.End.IsCompleted && DateTime.UtcNow - Phone.LastActivity < TimeSpan.FromSeconds(3))
            Thread.Sleep(100);
        Phone.Post(Phone.EndApp);
    }

    static bool OnMain(Func<bool> action)
    {
        var done = new TaskCompletionSource<bool>();
        Phone.Post(() => done.SetResult(action()));
        Task.WaitAny(done.Task, Phone.End);
        return done.Task.IsCompleted && done.Task.Result;
    }

    static bool Apply(string command, string text)
    {
        var page = CurrentPage();
        switch (command)
        {
            case "look":
                Phone.Display.Write(Screen());
                return true;
            case "answer":
                return Phone.OpenPrompt?.Answer(text) == true;
            case "tap" when Phone.OpenPrompt == null && page != null:
                var button = Visible(page).OfType<Button>().FirstOrDefault(b => b.Text == text && b.IsEnabled);
                var toolbarItem = page.ToolbarItems.FirstOrDefault(t => t.Text == text);
                if (button != null)
                    ((IButtonController)button).SendClicked();
                else
                    ((IMenuItemController)toolbarItem)?.Activate();
                return button != null || toolbarItem != null;
            case "tap":
                return false;
            default:
                Phone.Display.WriteLine($"unknown line: {command} (tap, answer, look)");
                return true;
        }
    }

    static Page CurrentPage() => Application.Current?.MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : Application.Current?.MainPage;

    static IEnumerable<Element> Visible(Element element) =>
        element is VisualElement { IsVisible: false } ? [] : element.LogicalChildren.SelectMany(Visible).Prepend(element);

    static string Screen()
    {
        var page = CurrentPage();
        var screen = new StringBuilder($"== screen: {page?.GetType().Name ?? "(nothing)"} ==\n");
        foreach (var item in page?.ToolbarItems ?? [])
            screen.AppendLine($"toolbar [{item.Text}]");
        foreach (var element in page == null ? [] : Visible(page))
            screen.Append(element switch
            {
                Label label => $"label: {label.Text}\n",
                Entry entry => $"entry: {entry.Text} ({entry.Placeholder})\n",
                Button button => $"button [{button.Text}]\n",
                ProgressBar progressBar => $"progress: {progressBar.Progress:P0}\n",
                _ => ""
            });
        if (Phone.OpenPrompt != null)
            screen.AppendLine($"prompt: {Phone.OpenPrompt}");
        return screen.ToString();
    }
}
