/*
 * Fetches members from an HTTP web API and turns the JSON body into an observable collection. Each
 * method creates its own HttpClient and sends a GET to the shared members URL. A non-success
 * status throws; otherwise Json.NET deserializes the body. The methods differ only in the query
 * string they append.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UserGroupAttendanceClientLib
{
    public class WebApiMemberRepository : IMemberRepository
    {
        // Update port # in the following line.
        private readonly string _memberUrl = "http://localhost:48939/api/members";


        public async Task<ObservableCollection<Member>> GetAllMembers()
        {
            ObservableCollection<Member> members = new ObservableCollection<Member>();
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(this._memberUrl);
                // Throws HttpRequestException on a non-success status, so callers get an exception
                // rather than an empty list.
                response.EnsureSuccessStatusCode();
                var jsonResponse = await response.Content.ReadAsStringAsync();

                // Replaces the empty collection created above; a body of literal null would make
                // the result null.
                members = JsonConvert.DeserializeObject<ObservableCollection<Member>>(jsonResponse);
            }
            return members;
        }

        public async Task<ObservableCollection<Member>> GetMembersBySearch(string search)
        {
            ObservableCollection<Member> members = new ObservableCollection<Member>();
            using (var client = new HttpClient())
            {
                // A null search becomes an empty string and the text is percent-escaped, so "a b"
                // is sent as ?search=a%20b.
                var response = await client.GetAsync(this._memberUrl + "/?search=" + Uri.EscapeDataString(search ?? string.Empty));
                response.EnsureSuccessStatusCode();
                var jsonResponse = await response.Content.ReadAsStringAsync();
                members = JsonConvert.DeserializeObject<ObservableCollection<Member>>(
                    jsonResponse);
            }
            return members;
        }

        public async Task<ObservableCollection<Member>> GetMembersByMeetingId(decimal meetingId)
        {
            ObservableCollection<Member> members = new ObservableCollection<Member>();
            using (var client = new HttpClient())
            {
                // The decimal is formatted with the current culture when concatenated, so 5 gives
                // ?meetingid=5.
                var response = await client.GetAsync(this._memberUrl + "/?meetingid=" + meetingId);
                response.EnsureSuccessStatusCode();
                var jsonResponse = await response.Content.ReadAsStringAsync();

                members = JsonConvert.DeserializeObject<ObservableCollection<Member>>(jsonResponse);
            }
            return members;
        }
    }
}
