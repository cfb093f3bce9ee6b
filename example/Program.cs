// Plays the part of the Windows Store app's pages, which can't run here: creates the view models with
// the real repositories, starts them as the pages would and prints what they show.
// Usage: UserGroupAttendanceExample.exe MEETING_ID SEARCH_TERM, with the server on localhost:48939.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using UserGroupAttendanceClient;
using UserGroupAttendanceClientLib;

/// <summary>
/// Drives the view models in the order the pages would use them, and reads each property only after
/// WaitForChange has seen its change notice, so the printed values are those after the view model's
/// work.
/// </summary>
public static class Pages
{
    public static void Main(string[] args)
    {
        var meetingRepository = new WebApiMeetingRepository();
        var memberRepository = new WebApiMemberRepository();

        var mainPage = new MainPageViewModel(meetingRepository);
        WaitForChange(mainPage, "Meetings", mainPage.Initialize);
        Console.WriteLine("Meetings:");
        foreach (var meeting in mainPage.Meetings)
            Console.WriteLine("  {0} {1:yyyy-MM-dd} {2}: {3}", meeting.MeetingId, meeting.MeetingDate, meeting.Speaker, meeting.SessionTitle);

        var membership = new MembershipViewModel(memberRepository);
        WaitForChange(membership, "GroupedMembers", membership.Initialize);
        Console.WriteLine("Members:");
        foreach (var group in membership.GroupedMembers)
        {
            Console.WriteLine("  {0}", group.Key);
            foreach (Member member in group)
                Console.WriteLine("    {0} {1} photo {2}", member.Name, member.TwitterHandle,
                    member.BitmapPicture == null ? "not loaded" : "loaded, " + member.BitmapPicture.PixelWidth + "x" + member.BitmapPicture.PixelHeight);
        }

        // args[0] is parsed as a decimal and compared with MeetingId; Single throws when no
        // meeting or more than one matches.
        var selected = mainPage.Meetings.Single(m => m.MeetingId == decimal.Parse(args[0]));
        var summary = new MeetingSummaryViewModel(selected, memberRepository, meetingRepository);
        WaitForChange(summary, "Registrations", summary.Initialize);
        Print("Registrations of meeting " + selected.MeetingId, summary.Registrations);
        WaitForChange(summary, "SearchResults", () => summary.DoSearch(args[1]));
        Print("Search results for '" + args[1] + "'", summary.SearchResults);
        // ToList copies the search results, so the list that Register checks stays fixed while
        // Registrations changes.
        Register(summary, summary.SearchResults.ToList());

        // A new view model is started here instead of reusing summary, so these Registrations come
        // from a fresh Initialize rather than from the updates Register waited for.
        var after = new MeetingSummaryViewModel(selected, memberRepository, meetingRepository);
        WaitForChange(after, "Registrations", after.Initialize);
        Print("Registrations after registering the search results", after.Registrations);
    }

    /// <summary>
    /// Starts the view model's work and waits for its change notice of that property.
    /// </summary>
    public static void WaitForChange(INotifyPropertyChanged viewModel, string property, Action start)
    {
        var changed = new TaskCompletionSource<bool>();
        // The handler is attached before start runs, so a notice raised during start is not
        // missed; TrySetResult lets later notices of the same property pass harmlessly.
        viewModel.PropertyChanged += (sender, e) => { if (e.PropertyName == property) changed.TrySetResult(true); };
        start();
        // Wait gives false after 30 seconds without the notice, which becomes a TimeoutException.
        if (!changed.Task.Wait(TimeSpan.FromSeconds(30)))
            throw new TimeoutException("No change notice for " + property);
    }

    /// <summary>
    /// Calls RegisterMember and waits until every one of the members shows in Registrations.
    /// </summary>
    public static void Register(MeetingSummaryViewModel summary, List<Member> members)
    {
        var done = new TaskCompletionSource<bool>();
        // With members A and B, this is true only once both MemberIds are in Registrations; an
        // empty list is true at once.
        Func<bool> allRegistered = () => members.All(m => summary.Registrations.Any(r => r.MemberId == m.MemberId));
        summary.Registrations.CollectionChanged += (sender, e) => { if (allRegistered()) done.TrySetResult(true); };
        summary.RegisterMember(members);
        // Checking first covers registrations that are already complete when RegisterMember
        // returns, after which no CollectionChanged may come.
        if (!allRegistered() && !done.Task.Wait(TimeSpan.FromSeconds(30)))
            throw new TimeoutException("The members were not all registered");
    }

    private static void Print(string title, ObservableCollection<Member> members)
    {
        Console.WriteLine(title + ":");
        foreach (var member in members)
            Console.WriteLine("  {0} {1} <{2}>", member.MemberId, member.Name, member.EmailAddress);
    }
}
