using System;
using System.IO;

namespace RensaTor.Common.Base
{
	/// <summary>
	/// <para>This class is intended to provide wrapper around the CLR (Common Language Runtime)
	/// classes that implement most of the basic path functionality. The classes in question are
	/// Path, File and Directory.</para>
	/// <para>The main reason for this wrapper class is to overwrite all methods potentially
	/// throwing exceptions and replate them with methods returning CyErr object.</para>
	/// </summary>
	public static class CyBasicPath
	{
		public static CyErr Combine(string path1, string path2, out string output)
		{
			try
			{
				output = Path.Combine(path1, path2);
				return CyErr.Ok;
			}
			catch (Exception exc)
			{
				// Unlike the other members, Combine outputs an empty string on failure instead of
				// null.
				output = string.Empty;
				return CyIo.ConvertException(exc, Resource1.IoCombinePathsError, path1, path2);
			}
		}

		public static CyErr GetFileName(string path, out string fileName)
		{
			// On any failure the output stays null rather than empty.
			fileName = null;
			CyErr errors = CyErr.Ok;
			if (string.IsNullOrEmpty(path))
			{
				errors = CreateEmptyPathError();
			}
			else
			{
				try
				{
					fileName = Path.GetFileName(path);
				}
				catch (Exception exc)
				{
					errors = CyIo.ConvertException(exc, Resource1.IoGetFileNameError, path);
				}
			}
			return errors;
		}

		public static CyErr GetFullPath(string path, out string fullPath)
		{
			fullPath = null;
			CyErr errors = CyErr.Ok;
			if (string.IsNullOrEmpty(path))
			{
				errors = CreateEmptyPathError();
			}
			else
			{
				try
				{
					fullPath = Path.GetFullPath(path);
				}
				catch (Exception exc)
				{
					errors = CyIo.ConvertException(exc, Resource1.IoGetFullPathError, path);
				}
			}
			return errors;
		}

		public static CyErr GetDirectoryName(string path, out string directoryName)
		{
			directoryName = null;

			CyErr errors = CyErr.Ok;

			if (string.IsNullOrEmpty(path))
			{
				errors = CreateEmptyPathError();
			}
			else
			{				
				try
				{
					directoryName = Path.GetDirectoryName(path);
				}
				catch (Exception exc)
				{
					errors = CyIo.ConvertException(exc, Resource1.IoGetParentDirectoryError, path);
				}
			}
			return errors;
		}

		private static CyErr CreateEmptyPathError()
		{
			return new CyErr("Invalid filename or path.");
		}
	}
}
