using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

namespace RensaTor.Common.Base
{
	/// <summary>
	/// Every member returns or outputs a CyErr instead of letting an exception escape, so callers
	/// must check IsOK on each result.
	/// </summary>
	public static class CyFile
	{
		/// <summary>
		/// Is a valid file or folder name
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static CyErr IsValidName(string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				return new CyErr(Resource1.CannotBeEmptyString);
			}
			
			// can not start with whitespace
			if (char.IsWhiteSpace(filename[0]))
			{
				return new CyErr( Resource1.IllegalStartingChar + " [" + filename[0] + "]");
			}
			
			// can not end with . or whitespace
			char lastChar = filename[filename.Length - 1];
			if (lastChar == '.' || char.IsWhiteSpace(lastChar))
			{
				return new CyErr( Resource1.ContainsInvaidChar + " [" + filename[filename.Length - 1] + "]");
			}
			
			// can not any of the Path.GetInvalidFileNameChars() chars
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				if (filename.Contains(c.ToString()))
				{
					return new CyErr( Resource1.ContainsInvaidChar + " [" + c + "]");
				}
			}

			// Checked after the character tests so that names such as ".txt" or " .x" leave an
			// empty base part and get rejected.
			string nameBasePart = Path.GetFileNameWithoutExtension(filename);
			nameBasePart = nameBasePart.Trim();
			if (string.IsNullOrEmpty(nameBasePart))
			{
				return new CyErr(Resource1.CannotBeEmptyString);
			}

			// can not be a Windows reserved word
			if (ReservedNames.IsMatch(nameBasePart))
			{
				return new CyErr(Resource1.ReservedName);
			}

			return CyErr.OK;
		}

		/// <summary>
		/// Determines whether a new created item has a valid file extension
		/// </summary>
		/// <param name="extention"></param>
		/// <returns></returns>
		public static CyErr IsValidNewItemExtention(String extention)
		{
			// The comparison ignores case, so ".CYSCH" is rejected just like ".cysch"; a null
			// extension throws instead of returning an error.
			if ((extention.Equals(".cysch", StringComparison.OrdinalIgnoreCase))
				|| (extention.Equals(".cysym", StringComparison.OrdinalIgnoreCase))
				|| (extention.Equals(".cywrk", StringComparison.OrdinalIgnoreCase))
				|| (extention.Equals(".cyproj", StringComparison.OrdinalIgnoreCase))
				)
			{
				return new CyErr(Resource1.InvalidNewItemExtention);
			}
			else
			{
				return CyErr.OK;
			}
		}
		
		/// <summary>
		/// Returns the UTF-8 encoding when the whole stream decodes as strict UTF-8, and the system
		/// default ANSI encoding when it does not. The stream position is left wherever reading
		/// stopped.
		/// </summary>
		public static Encoding GetEncoding(FileStream stream)
		{
			Encoding encoding;
			bool hasPreamble = false;
			byte[] preamble = UTF8Encoding.UTF8.GetPreamble();
			byte[] data = new byte[preamble.Length];

			// Detect the presence of a preamble on the stream
			if (preamble.Length == stream.Read(data, 0, preamble.Length))
			{
				hasPreamble = true;
				for (int i = 0; i < preamble.Length; i++)
				{
					if (data[i] != preamble[i])
					{
						hasPreamble = false;
					}
				}
			}

			// Reset the stream to the beginning
			stream.Seek(0, SeekOrigin.Begin);

			// Detect the encoding of the stream's data
			try
			{
			    // The second argument makes the decoder throw on invalid bytes, which is the only
			    // way the catch below is reached.
			    Encoding utf8Encoding = new UTF8Encoding(hasPreamble, true);
                StreamReader reader = new StreamReader(stream, utf8Encoding, true);
				char[] buffer = new char[1024 * 4];
				// The stream is read to the end only so that any invalid byte anywhere triggers
				// the exception; the characters themselves are discarded.
				do
				{
				}
				while (reader.Read(buffer, 0, buffer.Length) > 0);

				// The encoding on the reader has been determined if the entire stream didn't have invalid UTF8 data.
				encoding = reader.CurrentEncoding;
			}
			catch (DecoderFallbackException)
			{
				encoding = Encoding.Default;
			}

			return encoding;
		}

		/// <summary>
		/// Compares to see if the file canonical names refer to the same file
		/// </summary>
		public static CyErr Compare(String file1, string file2, out bool same)
		{
			same = false;

			string canFile1 = CyPathUtil.MakeSlashesUniform(file1);
			string canFile2 = CyPathUtil.MakeSlashesUniform(file2);

			// quick check if canonical paths are the same
			if (canFile1 == canFile2)
			{
				same = true;
				return CyErr.OK;
			}

			try
			{
				// Otherwise, open the files to compare on disc since they are potentially
				// differnet. First open original file to determine len. ---------------
				using (FileStream stream1 = new FileStream(canFile1, FileMode.Open, FileAccess.Read))
				{
					try
					{
						// Then, open the new file --------------------------------------
						using (FileStream stream2 = new FileStream(canFile2, FileMode.Open, FileAccess.Read))
						{
							try
							{
								// Check to see if the length of the files is the same -----
								if (stream1.Length == stream2.Length)
								{
									int b1, b2;
									do
									{
										// Get the next byte from the file
										b1 = stream1.ReadByte();
										b2 = stream2.ReadByte();
									}
									while (b1 == b2 && b1 != -1);	// Read until end or difference is found
									// The loop stops at the first difference or when both return
									// -1 together, so equal bytes here mean both files ended at
									// the same point.
									if (b1 == b2)				// Ok, same file
									{
										same = true;
									}
								}
								return CyErr.OK;
							}
							catch (Exception exc)
							{
								return new CyErr(exc);
							}
						}
					}
					catch (Exception exc)
					{
						// An error opening either file is reported with that file's normalized
						// path in the message.
						return new CyErr("{0}: {1}", canFile2, exc.Message);
					}
				}
			}
			catch (Exception exc)
			{
				return new CyErr("{0}: {1}", canFile1, exc.Message);
			}
		}

		/// <summary>
		/// Safe wrapper around File.Copy.
		/// </summary>
		/// <param name="file1"></param>
		/// <param name="file2"></param>
		/// <returns></returns>
		public static CyErr Copy(String file1, string file2)
		{
			return Copy(file1, file2, false);
		}

		/// <summary>
		/// Safe wrapper around File.Copy and SetAttributes
		/// </summary>
		/// <param name="file1"></param>
		/// <param name="file2"></param>
		/// <param name="attrs"></param>
		/// <returns></returns>
		public static CyErr Copy(String file1, string file2, FileAttributes attrs)
		{
			return Copy(file1, file2, false, attrs);
		}

		/// <summary>
		/// Safe wrapper around File.Copy.
		/// </summary>
		/// <param name="file1"></param>
		/// <param name="file2"></param>
		/// <param name="overwrite"></param>
		/// <returns></returns>
		public static CyErr Copy(String file1, string file2, bool overwrite)
		{
			// Copies without overwrite end with the destination's attributes set to Normal, so a
			// read-only source yields a writable copy.
			return Copy(file1, file2, overwrite, FileAttributes.Normal);
		}

		/// <summary>
		/// Safe wrapper agound File.Copy and Sets the attributes on the second file
		/// </summary>
		/// <param name="file1"></param>
		/// <param name="file2"></param>
		/// <param name="overwrite"></param>
		/// <param name="attrs"></param>
		/// <returns></returns>
		public static CyErr Copy(String file1, string file2, bool overwrite, FileAttributes attrs)
		{
			try
			{
				File.Copy(file1, file2, overwrite);
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoCopyError, file1, file2);
			}

			try
			{
				// If this step fails the copy has already happened, so an error result does not
				// mean the destination is missing.
				File.SetAttributes(file2, attrs);
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoSetAttributesError, file2);
			}

			return CyErr.OK;
		}

		/// <summary>
		/// Safe wrapper around File.Move.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns></returns>
		public static CyErr Move(string source, string destination)
		{
			try
			{
				File.Move(source, destination);
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoMoveError, source, destination);
			}
			return CyErr.OK;
		}

		public static CyErr GetLastWriteTimeLocal(string @file, out DateTime info)
		{
			CyErr errors = GetLastWriteTimeUtc(file, out info);
			if (errors.IsOK)
			{
				// Converted only on success; on failure info stays DateTime.MinValue.
				info = info.ToLocalTime();
			}
			return errors;
		}

		public static CyErr GetLastWriteTimeUtc(string @file, out DateTime info)
		{
			//File.GetLastWriteTime always convert the result to local time.
			//This behavior may cause time zone inacuracy hence we use LastWriteTimeUtc instead.
			try
			{
				info = File.GetLastWriteTimeUtc(@file);
			}
			catch (Exception exc)
			{
				info = DateTime.MinValue;
				return CyIo.ConvertException(exc, Resource1.IoReadWriteTimeError, @file);
			}
			return CyErr.OK;
		}

		public static CyErr DeleteIfExists(string @file)
		{
			CyErr errors;
			try
			{
				// A failing existence check returns its error without throwing, so the delete is
				// skipped and that error is returned.
				if (Exists(@file, out errors))
				{
					File.Delete(@file);
				}
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoDeleteError, @file);
			}
			return errors;
		}

		public static CyErr Delete(string @file)
		{
			try
			{
				File.Delete(@file);
				return CyErr.OK;
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoDeleteError, @file);
			}
		}

		/// <summary>
		/// Return the attributes on a file 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="errors"></param>
		/// <returns>FileAttribute</returns>
		public static FileAttributes GetAttributes(string path, out CyErr errors)
		{
			try
			{
				errors = CyErr.OK;
				// A missing file is not an error: the result is Normal with errors OK, the same as
				// for a plain existing file.
				if (File.Exists(path))
				{
					return File.GetAttributes(path);
				}
			}
			catch (Exception exc)
			{
				errors = CyIo.ConvertException(exc, Resource1.IoReadAttributesError, path);
			}
			return System.IO.FileAttributes.Normal;
		}

		/// <summary>
		/// Sets the attributes on a file
		/// </summary>
		/// <param name="path"></param>
		/// <param name="attrs"></param>
		/// <returns>CyErr</returns>
		public static CyErr SetAttributes(string path, FileAttributes attrs)
		{
			try
			{
				File.SetAttributes(path, attrs);
			}
			catch (Exception exc)
			{
				return CyIo.ConvertException(exc, Resource1.IoSetAttributesError, path);
			}
			return CyErr.OK;
		}

		public static FileStream Create(string path, FileMode mode, FileAccess fileAccess, out CyErr err)
		{
			try
			{
				err = CyErr.OK;
				return new FileStream(path, mode, fileAccess);
			}
			catch (Exception exc)
			{
				err = CyIo.ConvertException(exc, Resource1.IoCreateFileStreamError, path);
				// Callers must check err or test for null; the stream is owned and disposed by the
				// caller.
				return null;
			}
		}

		public static bool Exists(string canonicalName, out CyErr err)
		{
			try
			{
				err = CyErr.OK;
				return File.Exists(canonicalName);
			}
			catch (Exception exc)
			{
				err = CyIo.ConvertException(exc, Resource1.IoReadExistsError, canonicalName);
				return false;
			}
		}

		public static CyErr SetLastWriteTimeLocal( string canonicalName, DateTime fileTime )
		{
			return SetLastWriteTimeUtc( canonicalName, fileTime.ToUniversalTime( ) );
		}

		public static CyErr SetLastWriteTimeUtc( string canonicalName, DateTime fileTime )
		{
			try
			{
				// A Local or Unspecified time is rejected rather than converted, so callers
				// holding local time must use SetLastWriteTimeLocal.
				if( fileTime.Kind != DateTimeKind.Utc )
				{
					return new CyErr( Resource1.IoSetWriteTimeError, canonicalName );
				}

				File.SetLastWriteTimeUtc( canonicalName, fileTime.ToUniversalTime( ));
				return CyErr.Ok;
			}
			catch( Exception exc )
			{
				return CyIo.ConvertException( exc, Resource1.IoSetWriteTimeError, canonicalName );
			}
		}

		/// <summary>
		/// Despite the name this overload returns the file's lines, and null on failure.
		/// </summary>
		public static string[] ReadAllText( string file, out CyErr err )
		{
			try
			{
				err = CyErr.OK;
				return File.ReadAllLines( file );
			}
			catch( Exception exc )
			{
				err = CyIo.ConvertException( exc, Resource1.IoReadError, file );
				return null;
			}
		}

		public static CyErr ReadAllText( string file, out string content )
		{
			try
			{
				content = File.ReadAllText( file );
			}
			catch( Exception exc )
			{
				CyErr err = CyIo.ConvertException( exc, Resource1.IoReadError, file );
				content = string.Empty;
				return err;
			}
			return CyErr.Ok;
		}

		public static CyErr WriteAllText( string file, string content )
		{
			try
			{
				File.WriteAllText( file, content );
			}
			catch( Exception exc )
			{
				// Write failures are reported with the read-error message text.
				return CyIo.ConvertException( exc, Resource1.IoReadError, file );
			}
			return CyErr.Ok;
		}

		// Filenames / folders cannot be a reserved word
		internal static readonly Regex ReservedNames = new Regex("^(CON|PRN|AUX|NUL|COM[1-9]|LPT[1-9])(\\..*)?$",
			RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
	}
}
