using System;

namespace TalvaVo.DBManager
{
	// event args for database failed event
	public class DataBaseFailedEventArgs : EventArgs
	{

	}

	// event args for wait cursor event
	public class WaitForDBResponseEventArgs : EventArgs
	{

	}

	// event args for connection operation finished event
	public class ConnectionOperationFinishedEventArgs : EventArgs
	{

	}

	// event args for connection operation started event
	public class ConnectionOperationStartedEventArgs : EventArgs
	{

	}

	// event args for data base connection failed event
	public class DataBaseConnectionFailedEventArgs : EventArgs
	{

	}

	// event args for operation started event
	public class OperationStartedEventArgs : EventArgs
	{

	}

	// event args for operation finished event
	public class OperationFinishedEventArgs : EventArgs
	{

	}
}
