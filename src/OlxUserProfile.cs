/*
 * Two property bags that OlxUserData uses. OlxUserImages describes one image by id, url, size,
 * width, height and integer preffix and suffix values. OlxShowroomAddress holds name, email,
 * mobile, address type, validated address and coordinates.
 */
namespace Obsalin
{
    public class OlxUserImages
    {
        public int height
        {
            get; set;
        }

        public int id
        {
            get; set;
        }

        public int preffix
        {
            get; set;
        }

        public int size
        {
            get; set;
        }

        public int suffix
        {
            get; set;
        }

        public string url
        {
            get; set;
        }

        public int width
        {
            get; set;
        }
    }

    public class OlxShowroomAddress
    {
        public string address_type
        {
            get; set;
        }

        public string email
        {
            get; set;
        }

        /// <summary>
        /// latitude and longitude are strings rather than numbers, so any conversion to coordinates
        /// is left to the caller.
        /// </summary>
        public string latitude
        {
            get; set;
        }

        public string longitude
        {
            get; set;
        }

        public string mobile
        {
            get; set;
        }

        public string name
        {
            get; set;
        }

        public string validated_address
        {
            get; set;
        }
    }
}
