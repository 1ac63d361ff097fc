/*
 * Stand-in for mshtml.HTMLInputElementClass of the mshtml interop assembly (Internet Explorer's
 * DOM), which no registry serves: only the member AltaTor reads, the input's value attribute.
 */
namespace mshtml
{
    public class HTMLInputElementClass
    {
        public virtual string defaultValue { get; set; }
    }
}
