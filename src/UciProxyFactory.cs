using System.Collections.Generic;

using Cyteren.Validate;

using de.cyteren.integration.uci.v21.client.impl;
using de.cyteren.integration.uci.v21.client.transport;

using ValidateUtils = Cyteren.Validate.Validate;
using ConversionUtils = de.cyteren.integration.uci.net.v21.client.ucp.utils.ConversionUtils;
using UciProxyFacade = de.cyteren.integration.uci.net.v21.client.impl.UciProxyFacade;
using UciEventsAsyncCaller = de.cyteren.integration.uci.net.v21.client.impl.UciEventsAsyncCaller;

namespace de.cyteren.integration.uci.net.v21.client.ucp
{
	/// <summary>
	/// A factory class that is used to construct UCI Proxies (<seealso cref="UciProxy"/>s, <seealso cref="UciProxyWithEvents"/>s). Use this class to obtain a UCI Proxy for communication with the CYTEREN Client Gateway.
	/// </summary>
	public class UciProxyFactory : UciProxyFactoryBase
	{

		/* Private Constructors */

		private UciProxyFactory() : base()
		{
		}

		private UciProxyFactory(UcpTransportFactory ucpTransportFactory) : base(ucpTransportFactory)
		{
		}

		private UciProxyFactory(string filename) : base(filename)
		{
		}

		/// <summary>
		/// The .NET property dictionary is turned into a Java Map because the base constructor
		/// takes a Map.
		/// </summary>
		private UciProxyFactory(global::System.Collections.Generic.IDictionary<string, string> properties) : base(ConversionUtils.ConvertIDictionaryStrToMap(properties))
		{
		}

		/* Static Functions for Initialization */

		/// <summary>
		/// Creates a UCI Proxy Factory with a supplied UCP Transport Factory. </summary>
		/// <param name="ucpTransportFactory"> A custom UCP Transport Factory. </param>
		/// <returns> A configured and usable Proxy Factory. </returns>
		/// <exception cref="ValidationException"> if the provided factory is null. </exception>
		public static UciProxyFactory CreateWithTransportFactory(UcpTransportFactory ucpTransportFactory)
		{
			// Only the transport factory overload is checked for null here. The other inputs are
			// checked in their own factory methods.
			ValidateUtils.NotNull(ucpTransportFactory, "ucpTransportFactory");

			return new UciProxyFactory(ucpTransportFactory);
		}

		/// <summary>
		/// Creates a UCI Proxy Factory by using the default properties file. </summary>
		/// <returns> A configured and usable Proxy Factory. </returns>
		/// <exception cref="ValidationException"> if properties file can neither be found nor loaded. </exception>
		public static UciProxyFactory CreateFromDefaultPropertiesFile()
		{
			return new UciProxyFactory();
		}

		/// <summary>
		/// Creates a UCI Proxy Factory by using a supplied properties file. </summary>
		/// <param name="filename"> filename of the properties file that is to be used. </param>
		/// <returns> A configured and usable Proxy Factory. </returns>
		/// <exception cref="ValidationException"> if the filename is empty or null, the properties file can neither be found nor loaded or it is lacking required properties. </exception>
		public static UciProxyFactory CreateFromPropertiesFile(string filename)
		{
			ValidateUtils.NotEmpty(filename, "filename");

			return new UciProxyFactory(filename);
		}

		/// <summary>
		/// Creates a UCI Proxy Factory by using the supplied properties from a Dictionary. </summary>
		/// <param name="properties"> a Dictionary containing the properties to be used. </param>
		/// <returns> A configured and usable Proxy Factory. </returns>
		/// <exception cref="ValidationException"> if the Dictionary is null or it is lacking required properties. </exception>
		public static UciProxyFactory CreateFromPropertiesDictionary(global::System.Collections.Generic.IDictionary<string, string> properties)
		{
			ValidateUtils.NotNull(properties, "properties");

			return new UciProxyFactory(properties);
		}

		/* Create Public Functions */

		/// <summary>
		/// Creates a UCI Proxy without event support. </summary>
		/// <param name="loginId"> person object id of the authenticating user. </param>
		/// <param name="password"> password of the authenticating user. </param>
		/// <returns> A UCI Proxy <seealso cref="UciProxy"/> that conveys result objects rather than events.
		/// </returns>
		/// <exception cref="ValidationException">
		///          if loginId is empty or null or if password is null. </exception>
		/// <exception cref="UciConnectionFailedException">
		///          if connection or login to the UCI failed. </exception>
		public UciProxy CreateUciProxyWithoutEvents(string loginId, string password)
		{
			return CreateUciProxyFacade(loginId, password, false);
		}

		/// <summary>
		/// Creates a UCI Proxy with event support. </summary>
		/// <param name="loginId"> person object id of the authenticating user. </param>
		/// <param name="password"> password of the authenticating user. </param>
		/// <returns> A UCI Proxy <seealso cref="UciProxyWithEvents"/> that conveys events rather than result objects.
		/// </returns>
		/// <exception cref="ValidationException">
		///          if loginId is empty or null or if password is null. </exception>
		/// <exception cref="UciConnectionFailedException">
		///          if connection or login to the UCI failed. </exception>
		public UciProxyWithEvents CreateUciProxyWithEvents(string loginId, string password)
		{
			return CreateUciProxyFacade(loginId, password, true);
		}

		/* Private Functions */

		private UciProxyFacade CreateUciProxyFacade(string loginId, string password, bool withEvents)
		{
			// Password may be empty but not null, while loginId must be non-empty.
			ValidateUtils.NotNull(password, "password");
			ValidateUtils.NotEmpty(loginId, "loginId");

			UciProxyFacade uciProxyFacade = new UciProxyFacade();
			UcpClientAdapter ucpClientAdapter = null;
			// The client adapter is made only when events are wanted. Otherwise null is passed
			// twice to createUcpConnection, which yields a proxy that returns results and raises
			// no events.
			if (withEvents)
			{
				// The events caller is given the facade before the facade's request adapters are
				// set. Events that arrive during connecting therefore reach a facade that is not
				// yet fully wired.
				ucpClientAdapter = new UcpClientAdapter(new UciEventsAsyncCaller(uciProxyFacade));
			}

			// Login happens inside this call, so UciConnectionFailedException can arise here
			// before any adapter exists.
			UcpConnection ucpConnection;
			try
			{
				ucpConnection = createUcpConnection(ucpClientAdapter, ucpClientAdapter, loginId, password);
			}
			catch (de.cyteren.integration.uci.v21.client.UcpConnectionFailedException e)
			{
				// The Java failure is converted as in UciProxyConnectionRequestsAdapter.Open.
				throw new UciConnectionFailedException(e.getCode(), e.getMessage(), e.getCause());
			}
			UcpServerAdapter ucpServerAdapter = new UcpServerAdapter(ucpConnection);

			// Requests are wrapped in an exception adapter, and the server adapter gets the
			// connection as its UcpServerProvider.
			uciProxyFacade.UciClientRequests = new UciClientRequestsExceptionAdapter(ucpServerAdapter);
			uciProxyFacade.UciProxyConnectionRequests = new UciProxyConnectionRequestsAdapter(ucpConnection);

			return uciProxyFacade;
		}
	}

}
