/*
 * Declares a discovery contract: Start takes a timeout, Stop ends the search, and events report
 * each found KomadoPoint or an error with its BeaconErrorCause and exception.
 */
using System;

namespace Quasalia.Komado.KomadoCore
{
	public delegate void FoundPointHandler(KomadoPoint kmdPoint);
	public delegate void FoundPointErrorHandler(BeaconErrorCause cause, Exception e);

	public interface IBeacon
	{
		void Start(int timeout);
		void Stop();

		event FoundPointHandler FoundEvent;
		event FoundPointErrorHandler FoundErrorEvent;
	}

	

	public enum BeaconErrorCause : int
	{
		Timeout,
		RiseException,
	}
}
