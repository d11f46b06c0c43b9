/*
 * Declares the sending contract, which connects with a chosen Display, exposes quality and
 * connection state, and reports outcomes through CallbackEvent.
 */
using System;

namespace Quasalia.Komado.KomadoCore
{
	/// <summary>
	/// Both antenna interfaces use this delegate: bSuccess gives the outcome, while cause and
	/// strCause say why.
	/// </summary>
	public delegate void KomadoCallbackHandler(Boolean bSuccess, CallbackCause cause, String strCause);

	public interface IAntennaSender
	{
		void Connect(Display captureDisplay);
		void Disconnect();
		void Close();
		Boolean IsRunning();
		Display SelectedDisplay { get; set; }
		Int32 Quality { get; set; }
		Boolean IsConnected { get; }
		
		event KomadoCallbackHandler CallbackEvent;
	}

	public enum CallbackCause : int
	{
		CompleteConnection,
		DisplayChanged,
		Disconnected,
		ErrorConnection,
		ErrorNoDefined
	}
}
