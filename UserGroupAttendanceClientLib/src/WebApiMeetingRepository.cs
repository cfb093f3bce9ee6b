/*
 * Talks to a JSON web API over HTTP. GetAllMeetings downloads the meeting list, and
 * RegisterAttendee posts one member's attendance at one meeting. Each call opens its own
 * HttpClient and throws HttpRequestException on a non-success status, so callers must handle
 * failures.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UserGroupAttendanceClientLib
{
    public class WebApiMeetingRepository:IMeetingRepository
    {
        // URL of the web API
        private readonly string _apiUrl = "http://localhost:48939/api/meetings";

        private readonly string _registerUrl = "http://localhost:48939/api/registration";

        public async Task RegisterAttendee(decimal meetingId, decimal memberId)
        {
            using (var http = new HttpClient())
            {
                // The anonymous type serializes with the property names meetingId and memberId,
                // which form the body the registration endpoint receives.
                var attendee = new {meetingId, memberId};
                var serializedRegistration = JsonConvert.SerializeObject(attendee);
                var httpRegisterContent = new StringContent(serializedRegistration);
                // Set explicitly because StringContent otherwise labels the body as text/plain.
                httpRegisterContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

                var register = await http.PostAsync(_registerUrl, httpRegisterContent);
                register.EnsureSuccessStatusCode();
            }
        }

        internal class Registration
        {
            public decimal MeetingId { get; set; }
            public decimal MemberId { get; set; }
        }
        public async Task<ObservableCollection<Meeting>> GetAllMeetings()
        {
            ObservableCollection<Meeting> meetings = new ObservableCollection<Meeting>();
            using (var client = new HttpClient())
            {
                // GET Request
                HttpResponseMessage getResponse = await client.GetAsync(_apiUrl);
                getResponse.EnsureSuccessStatusCode();
                string serialized = await getResponse.Content.ReadAsStringAsync();

                // Json.NET matches JSON keys to Meeting properties case-insensitively; a body of
                // JSON null yields a null collection here.
                meetings = JsonConvert.DeserializeObject<ObservableCollection<Meeting>>(serialized);
            }

            return meetings;
        }
    }
}
