/*
 * An exception that carries only a message, passed to Exception.
 */
using System;

public class SqliteException : Exception
{
    public SqliteException(string message)
		:base(message)
	{
	}
}
