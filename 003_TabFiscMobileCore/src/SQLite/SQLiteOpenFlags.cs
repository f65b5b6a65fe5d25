/*
 * Defines bit flags for opening a SQLite connection; they combine with bitwise OR, so ReadWrite |
 * Create gives 6.
 */
using System;
using SQLite;

namespace SQLite
{
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly = 1, ReadWrite = 2, Create = 4,
		NoMutex = 0x8000, FullMutex = 0x10000,
		SharedCache = 0x00020000, PrivateCache = 0x00040000,
		ProtectionComplete = 0x00100000,
		ProtectionCompleteUnlessOpen = 0x00200000,
		ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
		ProtectionNone = 0x00400000
	}
}
