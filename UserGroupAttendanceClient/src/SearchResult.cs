/*
 * Holds one search hit for display: an image, a title, a subtitle, a description and the Member it
 * came from. Every property only reads or writes its backing field and raises no change
 * notification, so a view bound to an instance does not see later edits.
 */
using Windows.UI.Xaml.Media.Imaging;
using UserGroupAttendanceClientLib;

namespace UserGroupAttendanceClient
{
    public class SearchResult
    {
        private BitmapImage _Image;
        private string _Title;
        private string _Subtitle;
        private string _Description;
        private Member _DataItem;

        public BitmapImage Image
        {
            get
            {
                return _Image;
            }
            set
            {
                _Image = value;
            }
        }
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }
        public string Subtitle
        {
            get
            {
                return _Subtitle;
            }
            set
            {
                _Subtitle = value;
            }
        }
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }
        /// <summary>
        /// Carries the underlying Member next to its display text, so code handling a result can
        /// reach the full record.
        /// </summary>
        public Member DataItem
        {
            get
            {
                return _DataItem;
            }
            set
            {
                _DataItem = value;
            }
        }
    }
}
