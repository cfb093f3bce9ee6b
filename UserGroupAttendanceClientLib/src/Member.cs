/*
 * Represents a group member as a bindable entity holding contact details, attended meetings and a
 * photo. The photo arrives as a base64 string in Picture. Its setter decodes the string to bytes
 * and starts LoadBitmapPicture, which builds a BitmapImage and stores it in BitmapPicture. That
 * raises a second notification once the image is ready, so views show the photo by binding to
 * BitmapPicture.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace UserGroupAttendanceClientLib
{
    public class Member : BaseEntity
    {

        /// <summary>
        /// Filled only by LoadBitmapPicture, and null until a Picture has been decoded.
        /// </summary>
        private BitmapImage _bitmapPicture;
        public BitmapImage BitmapPicture
        {
            get { return _bitmapPicture; }
            set
            {
                _bitmapPicture = value;
                RaisePropertyChanged("BitmapPicture");
            }
        }


        private ObservableCollection<Meeting> _meetings;
        public ObservableCollection<Meeting> Meetings
        {
            get { return _meetings; }
            set
            {
                _meetings = value;
                RaisePropertyChanged("Meetings");
            }
        }

        private decimal _memberId;
        public decimal MemberId
        {
            get { return _memberId; }
            set
            {
                _memberId = value;
                RaisePropertyChanged("MemberId");
            }

        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }

        }
        private string _emailAddress;

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged("EmailAddress");
            }
        }

        private string _twitterHandle;
        public string TwitterHandle
        {
            // The @ is added on read, so a stored handle should not include it; a null handle
            // reads back as just @.
            get { return "@" + _twitterHandle; }
            set
            {
                _twitterHandle = value;
                RaisePropertyChanged("TwitterHandle");
            }

        }

        private string _picture;


        public string Picture
        {
            get { return _picture; }
            set
            {
                _picture = value;
                RaisePropertyChanged("Picture");
                // Decoding throws FormatException on invalid base64, after the Picture notification
                // has already been raised. A member without a photo has no picture to load.
                if (_picture == null) return;
                _pictureBytes = Convert.FromBase64String(_picture);

                // The task is not awaited, so the setter returns before BitmapPicture is assigned.
                LoadBitmapPicture();
            }
        }
        private byte[] _pictureBytes;

        private async Task LoadBitmapPicture()
        {
            var ms = new InMemoryRandomAccessStream();

            var dw = new DataWriter(ms);
            dw.WriteBytes(_pictureBytes);
            // StoreAsync flushes the writer's buffered bytes into the stream; until then the
            // stream is empty.
            await dw.StoreAsync();
            // Writing leaves the position at the end; rewinding lets SetSource read the image from
            // the first byte.
            ms.Seek(0);


            var bitmap = new BitmapImage();
            bitmap.SetSource(ms);

            BitmapPicture = bitmap;

        }

    }
}
