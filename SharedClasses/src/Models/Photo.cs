using System;

namespace SharedClasses.Models
{
    public class Photo
    {
        public long ID { get; set; }

        public string Path { get; set; }

        public DateTime DateTaken { get; set; }
    }
}
