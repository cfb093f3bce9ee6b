// Runs against the server started by test.sh on a fresh copy of App_Data/UGAttendance.sql.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UserGroupAttendanceClient;
using UserGroupAttendanceClientLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Parallelization is turned off for the assembly because several tests write registrations to the
/// one shared database and then read them back.
/// </summary>
public class AttendanceTests
{
    private readonly WebApiMeetingRepository _meetings = new WebApiMeetingRepository();
    private readonly WebApiMemberRepository _members = new WebApiMemberRepository();

    /// <summary>
    /// Builds a summary from a meeting that carries only its id, runs Initialize, and waits for
    /// Registrations to change before returning it.
    /// </summary>
    private MeetingSummaryViewModel Summary(decimal meetingId)
    {
        var summary = new MeetingSummaryViewModel(new Meeting { MeetingId = meetingId }, _members, _meetings);
        Pages.WaitForChange(summary, "Registrations", summary.Initialize);
        return summary;
    }

    [Fact]
    public void MainPageListsTheMeetings()
    {
        var mainPage = new MainPageViewModel(_meetings);
        Pages.WaitForChange(mainPage, "Meetings", mainPage.Initialize);
        // Speakers are compared in the order they arrive; the date check on the second meeting
        // confirms dates survive the round trip.
        Assert.Equal(new[] { "Grace Miller", "Omar Said", "Lena Novak" }, mainPage.Meetings.Select(m => m.Speaker));
        Assert.Equal(new System.DateTime(2026, 2, 19, 18, 0, 0), mainPage.Meetings[1].MeetingDate);
    }

    [Fact]
    public void MembershipGroupsMembersByUpperCasedFirstLetterInNameOrder()
    {
        var membership = new MembershipViewModel(_members);
        Pages.WaitForChange(membership, "GroupedMembers", membership.Initialize);
        // Keys are upper-cased first letters, so a lower-case name such as the one checked below
        // still falls under C.
        Assert.Equal(new object[] { "A", "B", "C", "D", "E", "F" }, membership.GroupedMembers.Select(g => g.Key));
        Assert.Equal(new[] { "Aaron Brooks", "Alice Archer" }, membership.GroupedMembers[0].Cast<Member>().Select(m => m.Name));
        Assert.Equal("carlos Diaz", membership.GroupedMembers[2].Cast<Member>().Single().Name);
        // Finn Grant has no photo: the list still loads, and only his picture stays empty.
        var withoutPhoto = membership.AllMembers.Single(m => m.Picture == null);
        Assert.Equal("Finn Grant", withoutPhoto.Name);
        Assert.Null(withoutPhoto.BitmapPicture);
        // Every other member's picture decodes to a bitmap 4 pixels wide.
        Assert.All(membership.AllMembers.Where(m => m != withoutPhoto), m => Assert.Equal(4, m.BitmapPicture.PixelWidth));
    }

    [Fact]
    public void MeetingSummaryListsTheRegistrations()
    {
        Assert.Equal(new decimal[] { 1, 3, 4 }, Summary(1).Registrations.Select(m => m.MemberId));
    }

    [Fact]
    public void SearchTrimsTheTermIgnoresCaseAndKeepsResultsForAnEmptyTerm()
    {
        var summary = Summary(1);
        // The term has surrounding spaces and mixed case; the expected matches show that it is
        // trimmed and matched without regard to case.
        Pages.WaitForChange(summary, "SearchResults", () => summary.DoSearch("  aR "));
        var results = summary.SearchResults;
        Assert.Equal(new[] { "Alice Archer", "Aaron Brooks", "carlos Diaz" }, results.Select(m => m.Name));
        // An empty or null term must leave the previous result list in place, which is why the
        // same instance is asserted.
        summary.DoSearch("");
        summary.DoSearch(null);
        Assert.Same(results, summary.SearchResults);
    }

    [Fact]
    public void RegisterMemberSendsOnlyMembersNotYetRegisteredAndEachOnce()
    {
        var summary = Summary(2);
        // Id 5 is listed twice, but the expected registrations hold it only once.
        var toRegister = new[] { 2, 5, 6, 5 }.Select(id => new Member { MemberId = id }).ToList();
        Pages.Register(summary, toRegister);
        Assert.Equal(new decimal[] { 2, 5, 6 }, summary.Registrations.Select(m => m.MemberId));
        // A freshly loaded summary shows that the server stored the registrations; the ids are
        // sorted so that only the set is compared.
        Assert.Equal(new decimal[] { 2, 5, 6 }, Summary(2).Registrations.Select(m => m.MemberId).OrderBy(id => id));
    }

    [Fact]
    public void RegisteringAnUnknownMeetingOrMemberThrowsAndSavesNothing()
    {
        // The total count of meeting links across all members is taken before and after, to show
        // that no failed call saved anything.
        var before = _members.GetAllMembers().Result.Sum(m => m.Meetings.Count);
        // Id 99 is unknown, first as the meeting and then as the member; the server's 404 surfaces
        // as HttpRequestException.
        Assert.Throws<HttpRequestException>(() => _meetings.RegisterAttendee(99, 2).GetAwaiter().GetResult());
        Assert.Throws<HttpRequestException>(() => _meetings.RegisterAttendee(2, 99).GetAwaiter().GetResult());
        Assert.Equal(before, _members.GetAllMembers().Result.Sum(m => m.Meetings.Count));
    }

    [Fact]
    public void MembersOfAnUnknownMeetingAreAnEmptyList()
    {
        Assert.Empty(_members.GetMembersByMeetingId(99).Result);
    }

    [Fact]
    public void SearchTermsWithSpaceAmpersandOrHashReachTheServerWhole()
    {
        // The space in "e a" must be encoded. If it were not, the term would not match exactly one
        // member.
        Assert.Equal("Alice Archer", _members.GetMembersBySearch("e a").Result.Single().Name);
        // Sent unescaped, & would end the query parameter and # would start a fragment. The server
        // would then search only "Alice " and find her, so an empty result shows that the whole
        // term arrived.
        Assert.Empty(_members.GetMembersBySearch("Alice &x").Result);
        Assert.Empty(_members.GetMembersBySearch("Alice #1").Result);
    }
}
