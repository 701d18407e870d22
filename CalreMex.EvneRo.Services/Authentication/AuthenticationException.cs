/*
 * Signals an authentication failure, carrying only a caller-supplied message.
 */
using System;

namespace CalreMex.EvneRo.Services.Authentication
{
	public class AuthenticationException : Exception
	{
		public AuthenticationException(string message) : base(message)
		{

		}
	}
}
