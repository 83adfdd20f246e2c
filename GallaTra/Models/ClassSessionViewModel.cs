/*
 * Data shape for one class session; SessionDateSh is recomputed from SessionDate through
 * PublicTools.MiladiToShamsiTime on every read and has no setter.
 */
using System;

namespace GallaTra.Models
{
    public class ClassSessionViewModel
    {
        public int ClassSessionId { get; set; }
        public int ClassId { get; set; }
        public DateTime SessionDate { get; set; }
        public string SessionDateSh
        {
            get
            {
                return PublicTools.MiladiToShamsiTime(SessionDate);
            }
        }
        public byte SessionNo { get; set; }
        public int ValidatedById { get; set; }
        public byte ValidatedByType { get; set; }
    }
}
