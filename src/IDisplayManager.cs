/*
 * Declares display handling: listing Display entries, changing one display's Resolution and
 * getting a Resolution back, and attaching or detaching Komado video on a list with a Boolean
 * result.
 */
using System;
using System.Collections.Generic;

namespace Quasalia.Komado.KomadoCore
{
	public interface IDisplayManager
	{
		IList<Display> EnumerateDisplayInfo();
		Resolution ChangeResolution(Display display, Resolution resolution);

		Boolean AttachKomadoVideo(IList<Display> displays);
		Boolean DetachKomadoVideo(IList<Display> displays);
	}
}
