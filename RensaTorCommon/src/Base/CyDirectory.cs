using System;
using System.IO;

namespace RensaTor.Common.Base
{
	public static class CyDirectory
	{
		/// <summary>
		/// Check for a valid root and directory.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static CyErr IsValidPartialPath(string path)
		{
			// A partial path may be relative; only rooted paths have their root checked for
			// existence.
			if (string.IsNullOrEmpty(path))
			{
				return new CyErr(Resource1.StringCannotBeEmpty);
			}
			
			foreach (char c in Path.GetInvalidPathChars())
			{
				if (path.Contains(c.ToString()))
				{
					return new CyErr( Resource1.ContainsInvaidChar + " [" + c + "]");
				}
			}
			
			if (Path.IsPathRooted(path))
			{
				// Both the framework test and CyPathUtil must accept the root; a path rooted only
				// for Path.IsPathRooted, such as "\dir", is rejected here.
				if (!CyPathUtil.IsRooted(path))
				{
					return new CyErr(Resource1.PathRootInvalid);
				}
				
				try
				{
					string root = Path.GetPathRoot(path);
					if (!Directory.Exists(root))
					{
						return new CyErr(Resource1.RootDoesNotExist);
					}
				}
				catch (Exception exc)
				{
					return CyIo.ConvertException(exc, Resource1.IoReadExistsError, path);
				}

			}

			// Trailing separators are removed first so that "C:\x\nul\" checks "nul" and not an
			// empty name.
			string nameBasePart = Path.GetFileNameWithoutExtension(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			if (CyFile.ReservedNames.IsMatch(nameBasePart))
			{
				return new CyErr(Resource1.ReservedName);
			}


			return CyErr.Ok;
		}

		/// <summary>
		/// Must be a rooted directory
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static CyErr IsValidPath(string path)
		{
			CyErr err = IsValidPartialPath(path);
			if (err.IsNotOK)
			{
				return err;
			}
			if (!CyPathUtil.IsRooted(path))
			{
				return new CyErr(Resource1.PathNotRooted);
			}

			return CyErr.OK;
		}
		
		public static CyErr CreateDirectory(string directory)
		{
			try
			{
				Directory.CreateDirectory(directory);
				return CyErr.OK;
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoCreateDirectoryError, directory);
			}
		}
		
		public static Boolean Exists(String canonicalName, out CyErr err)
		{
			try
			{
				err = CyErr.OK;
				return Directory.Exists(canonicalName);
			}
			catch (Exception exc)
			{
				err = CyIo.ConvertException(exc, Resource1.IoReadExistsError, canonicalName);
				return false;
			}
		}

		/// <summary>
		/// Recursively copy a directory and all of its files
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dst"></param>
		/// <returns></returns>
		public static CyErr Copy(String src, string dst)
		{
			return Copy(src, dst, false);
		}

		/// <summary>
		/// Recursively copy a directory and all of its files
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dst"></param>
		/// <param name="makeFilesWritable"></param>
		/// <returns></returns>
		public static CyErr Copy(String src, string dst, Boolean makeFilesWritable)
		{
			if (string.IsNullOrEmpty(dst))
			{
				return new CyErr(String.Format(Resource1.ParameterNull, "dst"));
			}

			// A trailing separator is required because child names are appended by plain
			// concatenation below.
			if (dst[dst.Length - 1] != Path.DirectorySeparatorChar)
			{
				dst += Path.DirectorySeparatorChar;
			}

			CyErr result;

			bool exists = Exists(dst, out result);
			if (!result.IsOK)
			{
				return result;
			}

			if (!exists) 
			{
				result = CreateDirectory(dst);
				if (!result.IsOK)
				{
					return result;
				}
			}

			String[] fileSystemEntries;

			try
			{
				fileSystemEntries = Directory.GetFileSystemEntries(src);
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoReadDirectoryContentsError, src);
			}

			foreach (string file in fileSystemEntries)
			{
				// This is the directory check; false means the entry is treated as a file.
				exists = Exists(file, out result);
				if (!result.IsOK)
				{
					return result;
				}

				if (exists)
				{
					// Copy the sub directory
					result = Copy(file, dst + Path.GetFileName(file), makeFilesWritable);
					if (result.IsNotOK)
					{
						return result;
					}
				}
				else
				{
					// Copy the file
					string tmpDst;
					try
					{
						tmpDst = dst + Path.GetFileName(file);
					}
					catch (Exception exc)
					{
						return CyIo.ConvertException(exc, Resource1.IoGetFileNameError, file);
					}

					// Overwrite is on, so copying into an existing tree replaces files of the same
					// name. Each copied file also gets Normal attributes from CyFile.Copy.
					result =  CyFile.Copy(file, tmpDst, true);
					if (!result.IsOK)
					{
						return result;
					}

					if (makeFilesWritable)
					{
						// Clear the readonly attribute bit
						try
						{
							FileInfo fi = new FileInfo(tmpDst);
							// Only the read-only bit is cleared, leaving any other attributes as
							// they are.
							fi.Attributes &= ~FileAttributes.ReadOnly;
						}
						catch (Exception exc)
						{
							return CyIo.ConvertException(exc, Resource1.IoSetAttributesError, tmpDst);
						}
					}
				}
			}
			return CyErr.Ok;
		}
		
		/// <summary>
		/// Safe wrapper around Directory.Move.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns></returns>
        public static CyErr Move(string source, string destination)
        {
			CyErr err = CyErr.Ok;
			// The working directory is moved out of the source tree first, because a move fails
			// while the process is inside it.
			err = SetSafeWorkingDirectory(source);
			if (err.IsOk)
			{
                try
                {
                    Directory.Move(source, destination);
                }
                catch (Exception exc)
                {
					err = CyIo.ConvertException(exc, Resource1.IoMoveError, source, destination);
                }
			}
			return err;
        }

		/// <summary>
		/// The operating system will hang if you execute Set/Get functions on 
		/// folders that are executing.  
		/// </summary>
		/// <param name="directoryBeingModified"></param>
		/// <returns></returns>
		private static CyErr SetSafeWorkingDirectory(string directoryBeingModified)
		{
			// Watch out for os hangs.  It will hang if you execute Set/Get functions on folders that
			// are executing.  So in this case we test to see if the current directory contains the directory being
			// moved and if it does, we just set it to the parent.
			CyErr err;
			string curDir = Directory.GetCurrentDirectory();
			// Both paths are made canonical before the containment test so that differences in
			// slashes or relative forms do not hide a match.
			string canonicalCurrentDir = new CyPathUtil().CreateCanonical(curDir, Directory.GetDirectoryRoot(curDir), out err);
			if (!err.IsOk)
			{
				return err;
			}
			
			string srcDir = new CyPathUtil().CreateCanonical(directoryBeingModified, Directory.GetDirectoryRoot(directoryBeingModified), out err);
			if (!err.IsOk)
			{
				return err;
			}
			
			// This is a plain substring test, so a sibling that shares a prefix (e.g. "C:\ab" for
			// "C:\a") also moves the working directory, which is harmless.
			if (canonicalCurrentDir.Contains(srcDir))
			{
				try
				{
					DirectoryInfo parentDir = Directory.GetParent(srcDir);
					Directory.SetCurrentDirectory(parentDir.FullName);
				}
				catch (Exception exc)
				{
					return CyIo.ConvertException(exc, Resource1.IoSetSafeDirectoryError);
				}
			}

			return CyErr.OK;
		}

		public static CyErr Delete(string directory)
		{
			CyErr errors = CyErr.Ok;
			// A missing directory is not an error; an existence check that fails returns its error
			// instead.
			if (Exists(directory, out errors) && errors.IsOK)
			{
				errors = SetSafeWorkingDirectory(directory);
				if (errors.IsOk)
				{
					try
					{
						// Non-recursive, so a directory that still has contents gives an error
						// result.
						Directory.Delete(directory);
					}
					catch (Exception exc)
					{
						errors = CyIo.ConvertException(exc, Resource1.IoDeleteError, directory);
					}
				}
			}
			return errors;
		}

		public static CyErr Delete(string directory, bool recursive)
		{
			CyErr errors = CyErr.Ok;
			errors = SetSafeWorkingDirectory(directory);
			if (errors.IsOk)
			{
				try
				{
					Directory.Delete(directory, recursive);
				}
				catch (Exception exc)
				{
					return CyIo.ConvertException(exc, Resource1.IoDeleteError, directory);
				}
			}
			return errors;
		}

        /// <summary>
        /// Recursively delete the contents of a directory
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public static CyErr DeleteContents(string directory)
        {
            CyErr errors;
            // If listing fails the array is empty and the listing error is returned.
            string[] entries = GetFileSystemEntries(directory, out errors);
            foreach (string item in entries)
            {
                // Subdirectories are deleted recursively; a failing existence check ends the loop
                // with that error.
                if (Exists(item, out errors))
                {
                    errors = Delete(item, true);
                    if (errors.IsNotOk)
                    {
                        break;
                    }
                }
                else if (errors.IsNotOK)
                {
                    break;
                }
                else
                {
                    errors = CyFile.Delete(item);
                    if (errors.IsNotOk)
                    {
                        break;
                    }
                }
            }
            return errors;
        }

		/// <summary>
		/// Safe wrapper around Directory.GetDirectories.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="dirs"></param>
		/// <returns></returns>
		public static CyErr GetDirectories(string directory, out string[] dirs)
		{
			try
			{
				dirs = Directory.GetDirectories(directory);
				return CyErr.Ok;
			}
			catch (Exception exc)
			{
				dirs = new string[0];
				return CyIo.ConvertException(exc, Resource1.IoReadDirectoryContentsError, directory);
			}
		}

		/// <summary>
		/// Safe wrapper around Directory.GetFiles.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="files"></param>
		/// <returns></returns>
		public static CyErr GetFiles(string directory, out string[] files)
		{
			try
			{
				files = Directory.GetFiles(directory);
				return CyErr.Ok;
			}
			catch (Exception exc)
			{
				files = new string[0];
				return CyIo.ConvertException(exc, Resource1.IoReadDirectoryContentsError, directory);
			}
		}

		/// <summary>
		/// Safe wrapper around Directory.GetFiles.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="searchPattern"></param>
		/// <param name="searchOption"></param>
		/// <param name="files"></param>
		/// <returns></returns>
		public static CyErr GetFiles(string directory, string searchPattern, SearchOption searchOption, out string[] files)
		{
			try
			{
				files = Directory.GetFiles(directory, searchPattern, searchOption);
				return CyErr.Ok;
			}
			catch (Exception exc)
			{
				files = new string[0];
				return CyIo.ConvertException(exc, Resource1.IoReadDirectoryContentsError, directory);
			}
		}

		/// <summary>
		/// Safe wrapper around Directory.GetFileSystemEntries.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="errors"></param>
		/// <returns></returns>
		public static string[] GetFileSystemEntries(string directory, out CyErr errors)
		{
			try
			{
				errors = CyErr.Ok;
				return Directory.GetFileSystemEntries(directory);
			}
			catch (Exception exc)
			{
				errors = CyIo.ConvertException(exc, Resource1.IoReadDirectoryContentsError, directory);
				return new string[0];
			}
		}

		/// <summary>
		/// Safe wrapper around Directory.GetParent.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		public static CyErr GetParent(string path, out DirectoryInfo info)
		{
			try
			{
				info = Directory.GetParent(path);
				return CyErr.Ok;
			}
			catch (Exception exc)
			{
				info = null;
				return CyIo.ConvertException(exc, Resource1.IoGetParentDirectoryError, path);
			}
		}

		/// <summary>
		/// Work around for a bug in .net versions &lt; 4.0 where doing a directory rename when the
		/// existing directory path exceeds 260 chars and the result would exceed 260 chars
		/// will be successful instead of throwing a PathTooLongException
		/// </summary>
		/// <param name="originalName"></param>
		/// <param name="newName"></param>
		/// <returns></returns>
		/// <remarks>.net 4.0 does this check now as well as 3.5 with the .net 4.0 framework installed</remarks>
		public static CyErr RenameLengthCheck(string originalName, String newName)
		{
			CyErr result = CyErr.Ok;

			// Check actual path length
            // FYI - max file path length on Windows is 260 chars, 248 for folders
			int oldLength;
			// Both names get a trailing separator so their lengths differ only by the renamed
			// part.
			if (!originalName.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				originalName += Path.DirectorySeparatorChar;
			}
            try
            {
                if (!Path.IsPathRooted(originalName))
                {
				    originalName = Path.GetFullPath(originalName);
                }
            }
            catch (Exception exc)
            {
                return CyIo.ConvertException(exc, Resource1.IoGetFullPathError, originalName);
            }
			result = IsValidPath(originalName);
			if (result.IsNotOk)
			{
				result = new CyErr(originalName + ": " + result.Message);
				return result;
			}
			if (!newName.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				newName = newName + Path.DirectorySeparatorChar;
			}
            try
            {
                if (!Path.IsPathRooted(newName))
                {
				    newName = Path.GetFullPath(newName);
                }
            }
            catch (Exception exc)
            {
                return CyIo.ConvertException(exc, Resource1.IoGetFullPathError, newName);
            }
			result = IsValidPath(newName);
			if (result.IsNotOk)
			{
				result = new CyErr(newName + ": " + result.Message);
				return result;
			}

			if (newName.Length >= MaxDirectoryNameLength)
			{
				result = new CyErr(Resource1.PathTooLong, newName, MaxDirectoryNameLength);
				return result;
			}

			// This is the growth in length from the rename, and it can be negative when the new
			// name is shorter.
			oldLength = newName.Length - originalName.Length;

			// Check all children recursively
			var dirsToCheck = new System.Collections.Generic.Stack<string>();
			// The stack walks the tree depth-first without recursion; any folder that cannot be
			// read stops the check with an error.
			dirsToCheck.Push(originalName);
			while (dirsToCheck.Count > 0)
			{
				var currentDir = dirsToCheck.Pop();
                string[] files, dirs;
				try
                {
					files = Directory.GetFiles(currentDir);
					dirs = Directory.GetDirectories(currentDir);
                }
                catch (Exception exc)
                {
					return CyIo.ConvertException(exc, Resource1.IoReadDirectoryContentsError, currentDir);
                }

				foreach (var file in files)
				{
					// The limit counts as reached at equality, so a resulting length of exactly
					// 260 for a file, or 248 for a folder, is rejected.
					if (file.Length + oldLength >= MaxFileNameLength)
					{
						result = new CyErr(Resource1.PathTooLong, file, MaxFileNameLength);
						return result;
					}
				}
				foreach (var dir in dirs)
				{
					if (dir.Length + oldLength >= MaxDirectoryNameLength)
					{
						result = new CyErr(Resource1.PathTooLong, dir, MaxDirectoryNameLength);
						return result;
					}
					dirsToCheck.Push(dir);
				}
			}
			
			return result;
		}

		internal const int MaxFileNameLength = 260;
		internal const int MaxDirectoryNameLength = 248;
	}
}
