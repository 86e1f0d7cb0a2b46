/*
 * A song record; HomeI matches SongName, Singer, AlbumMovie and Artist by substring.
 */
using System;
using System.Web;

namespace EAD_Proj1a.Models
{
    public class Song
    {
        /// <summary>
        /// PlayList.songID refers to this Id.
        /// </summary>
        public int Id { get; set; }
        public String SongName { get; set; }
        public String Singer { get; set; }
        public String AlbumMovie { get; set; }
        public String Artist { get; set; }

        public String SongPath { get; set; }
        public String ImagePath { get; set; }
    }
}
