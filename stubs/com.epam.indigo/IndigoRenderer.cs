// Stand-in for the com.epam.indigo .NET API, handing on to Debian's libindigo0d (and libinchi1 for InChI).
using System.Drawing;
using System.IO;

namespace com.epam.indigo;

/// <summary>Renders through libindigo-renderer with the render-* options set on the Indigo.</summary>
public class IndigoRenderer
{
    readonly Indigo indigo;

    public IndigoRenderer(Indigo indigo)
    {
        this.indigo = indigo;
    }

    /// <summary>Renders to a PNG buffer (whatever render-output-format said) and loads it as a Bitmap.</summary>
    public Bitmap renderToBitmap(IndigoObject item)
    {
        indigo.setOption("render-output-format", "png");
        using (var buffer = indigo.writeBuffer())
        {
            item.In(indigo, handle => indigo.Int(() => N.indigoRender(handle, buffer.id)));
            return new Bitmap(new MemoryStream(buffer.toBuffer()));
        }
    }
}
