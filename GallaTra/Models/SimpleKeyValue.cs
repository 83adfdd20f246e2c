/*
 * Integer key paired with a string value; property names are lowercase as declared.
 */
namespace GallaTra.Models
{
    public class SimpleKeyValue
    {
        public int key { get; set; }
        public string value { get; set; }
    }
}
