using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using RensaTor.Common.Base;

namespace RensaTor.Common.Base
{
// SERIOUS ISSUE:
//    Backmaps should NEVER EXIST as environment strings.
//    They are only meaningful within a given implementation.
//    Plus, the environment setting only applies to the CURRENT
//    process.
// RESOLUTION:
//    Backmaps can only be added programmatically
//    Persistent file will only have the form ${...}.
//    Defaults are only the specific ones listed below.
//    Nothing else is allowed.
//
// Persisting paths: Must be canonical. No relatives allowed.
//    e.g. D:\a\b\c --> ${BelmeRixRoot}\c where BelmeRixRoot is a back map
//       to path D:\a\b
//    Then give this to the XmlDom-friendly persist utility, i.e.:
//       persistentString = CyPathUtil.CreatePersistent(canonicalPath + pathLabel, oneLevelUpPath);
//    Which witll yield a string concatenation of ${BelmeRixRoot}\c
//
// There are three main sets of APIs:
// <1> Path identification
//    FullPath is the fully qualified pathname.
//    CanonicalPathname has no relatives and has backmaps executed.
//       For all intents & purposes, canonical name is only used internally
//    PersistentPathname has no relatives and has create-backmaps executed.
// <2> Path composition
//    
// <3> Path decomposition
//    
/// <summary>
/// Provides processing and formatting of pathnames.
/// <para>
/// <b>Terminology</b>:<br/>
/// <list type="bullet">
/// <item><description>
///  <em>Backmap pathname</em> is a pathname in which a prefix corresponds to an environment variable.
///  The <em>unmapped path</em> is the form where the prefix is replaced by its corresponding pathname value.
///  The <em>mapped path</em> is the form where the prefix is replaced by its environmant variable.
///  A trivial example: SETX Foo=C:\Temp   then Foo/here/there is the "mapped path" and c:\temp\here\there is the "unmapped path"
///  We may also call this the "anchor" path, to suggest that it anchors a mapped path to its fully-expanded path.
/// </description></item>
/// <item><description>
///  <em>Canonical pathname</em> is a pathname that has been <c>MapUnmappedPath()</c>ed and which never contains double seperators (\\),
///  dot-dot (..), or dot (.) directories. Relative pathnames that go "above" the relative anchor path will be anchored to the
///  root directory of the parent directory.
/// </description></item>
/// <item><description>
///  <em>Fully qualified pathname</em> is a pathname that is either rooted or address a UNC pathname (e.g. "\\server\share\path\file").
///  Note that a canonical path is fully qualified if its first directory is not the same as the root of the relative anchor path.
///  </description></item>
/// <item><description>
///  <em>Absolute pathname</em> is one that consists of a drive letter followed by colon, followed by a backslash.
///  Absolute pathname precludes a UNC pathname.
///  </description></item>
/// <item><description>
///  <em>Persistent pathname</em> is a pathname that may use backslashes and drive letters, but always uses backmaps,
///  i.e. never references anything such as c:, since that would incorporate the assumption that such a device is
///  always refereable.
///  </description></item>
/// <item><description>
///  <em>Relative pathname</em> is a pathname that does not have enough information to unambiguously identify the directory in which the file or
///  subdirectory must reside (if it exists). Such pathnames typically are identified by a leading, double dot (e.g. ..\..\); but they also may
///  be identified by a single dot (e.g. .\)<br/>
///  Any anchored relative path may be thought of as normative. This is because the anchor points to a "trusted" pathname that has
///  been validated to either be absolute or addressable via some global backmap mapping.<br/>
///  So, the normative path actually identifies a directory.<br/>
///  Since the directory may not exist, we need to determine "files and/or directories anchored there" may be identified.<br/>
///  We start with the trusted directory anchor point and supplement it with the path that may have relatives in it. This will
///  give us a complete path that may contain double dots (.) and/or single dots (.), but which still exists.<br/>
///  
/// </description></item>
/// </list>
/// The class also provides interconversion between these path types. Note that no conversion will occur if the path is already in the
/// indicated form.
/// </para>
/// </summary>
/// <remarks>
/// <list type="table">
/// <listheader>
/// <term>Source pathname type</term>
/// <description>Conversion Action Performed</description>
/// </listheader>
/// <item>
/// <term>
/// canonical pathname
/// </term>
/// <description>
/// No conversion performed since this type has already been converted.
/// </description></item>
/// <item><term>fully qualified pathname</term>
/// <description>
/// No conversion performed unless case-sensitive name does not correspond to actual file system,
/// in which case they are converted to match the actual file system.
/// </description></item>
/// <item><term>absolute pathname</term>
/// <description>
/// The fully qualified pathname does not need to exist in the file system. So, we do not perform any case-sensitive conversion.
/// If the relative anchor path has not been set, the anchor will be the drive root of the absolute pathname. Any double slash, double/single
/// dot directories will be removed. Note that this may turn the fully qualified anchor into a relative pathname or just a describe a
/// fully quallified pathname.
/// </description></item>
/// <item><term>UNC pathname</term>
/// <description>
/// UNC pathnames are essentially canonical in form, but may still need to be processed for the relative anchor. All relative patterns will be eliminated.
/// </description></item>
/// <item><term>relative pathname</term>
/// <description>
/// By definition, relative paths are not rooted and so will always need to be combined with a relative anchor name.
/// There are five possibilities (for both UNC and absolute anchor forms):
/// <list type="table"><listheader><term>The relative path starts with above the anchor root:</term>
/// <description>
/// For relative anchors:<br/>
/// It is not possible to metaphysically determine what should be above the root in an actual path, such as might result from
/// ExtraWork.appended to {drive}:\Solution:
/// we decide to just catch this and throw away the anchor (and the drive letter) making the remaining relative
/// pathname the canonical one.<br/>
/// For fully qualified anchors:<br/>
/// If the non-drive/UNC of the anchor root is made of fewer things than in the relative path, then there is insufficient
/// information to resolve the relative path. <br/>
/// Else, then the number of things above the anchor root that are relative to it can be eliminated.
/// </description></item>
/// <item><term>The relative path starts inside the anchor root:</term>
/// <description>
/// The relative patterns are just eliminated and the two paths combined to produce the canonical path output.
/// </description></item></list>
/// Note that no case-sensitive conversion is performed since such pathnames are not rooted, primarily because they may not
/// even actually exist.
/// </description></item>
/// 
/// <term>persistent pathname</term>
/// <description>
/// Normal canonical processing is performed. The result is then analyzed for macro replacement.
/// First, the canonical name is presumed to be a rooted, fully qualified path L.
/// Match each backmap pathname B with L starting from the front of the string:
/// Maps L--&gt;B matched against L--&gt;B in rank order (as defined when we add a back map) to be B.
/// Two mapping variants are attempted.
/// The first variant will succeed whenever the longest match is found. A string of length n is ranked
/// to be length n. If a portion is removed from the front of the string, its reduced length will be
/// the new rank.
/// The second variant will succeed whenever the first successful match yields a relative match.
/// This variant first chops one layer of directories at a time from the front of the string until the first
/// back map succeeds or there are no more layers to chop. The replacement is done as in the first variant.
/// Successful variant(s) will have an associated rank. We always take highest rank or rightmost successful match (for equal rank).
/// </description></item></list>
/// </remarks>
public class CyPathUtil : IEnumerable<KeyValuePair<string, string>>
{
	/// <summary>
	///  The maogic constant that specifies the maximum permissible pathname for a directory.
	///  There may also exist a maximum pathname for a file, not just the directory in which it resides,
	///  however that constant is unknown at this time. 
	/// </summary>
    public const int MAX_DIR_LENGTH = 248;
    public const int MAX_PATH_LENGTH = 260;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern uint GetShortPathName(
        [MarshalAs(UnmanagedType.LPTStr)] String path,
        [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder shortPath, uint shortPathLength);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern uint GetLongPathName(
        [MarshalAs(UnmanagedType.LPTStr)] String shortPath,
        [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder longPath, uint longPathLength);

    public static string PathDirSeperator
    {
        get { return DIR_SEPERATOR; }
    }

    public static char PathDirSeperatorAsChar
    {
        get { return System.IO.Path.DirectorySeparatorChar; }
    }

    public CyPathUtil()
    {
        m_backmaps = new Dictionary<string, string>();

        m_platform = Environment.OSVersion.Platform;
        switch (m_platform)
        {
            case PlatformID.Win32S: break;
            case PlatformID.Win32Windows: break;
            case PlatformID.Win32NT: break;
            case PlatformID.WinCE: break;
            case PlatformID.Unix: break;
        }
    }

    public static FileInfo CorrectFileCase([NotNull] FileInfo info, out CyErr err)
    {
        err = CyErr.Ok;
        if (Directory.Exists(info.DirectoryName))
        {
            try
            {
                // The name is used as a search pattern, so the entries returned carry the on-disk
                // spelling. The case-insensitive match then picks the same file in its real case.
                // Only access errors are reported; otherwise the input is returned unchanged.
                string[] fileNames = Directory.GetFiles(info.DirectoryName, info.Name);
                foreach (var filename in fileNames)
                {
                    if (string.Equals(info.FullName, filename, StringComparison.OrdinalIgnoreCase))
                    {
                        return new FileInfo(filename);
                    }
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                err = new CyErr(uae);
            }
        }
        return info;
    }

    [NotNull]
    public static string GetShortPathName(string longFileName)
    {
        string result;

        // File.Exists is false for directories and missing files, so both yield an empty string
        // instead of calling the API.
        if (File.Exists(longFileName))
        {
            // Create a buffer large enough to hold the short path name.
            System.Text.StringBuilder shortPathNameShared = new System.Text.StringBuilder(255);

            // The result is read from a 255-character buffer, and the API's return value is not
            // checked.
            GetShortPathName(longFileName, shortPathNameShared, (uint)shortPathNameShared.Capacity);

            result = shortPathNameShared.ToString();
        }
        else
        {
            result = string.Empty;
        }

        return result;
    }

    [NotNull]
    public static string GetLongPathName(string shortFileName)
    {
        string result;
        if (File.Exists(shortFileName))
        {
            // Create a buffer large enough to hold the short path name.
            System.Text.StringBuilder longPathName = new System.Text.StringBuilder(255);

            GetLongPathName(shortFileName, longPathName, (uint)longPathName.Capacity);

            result = longPathName.ToString();
        }
        else
        {
            result = string.Empty;
        }

        return result;
    }

    // This creates weak single quoted strings that are intended for
    // CyGnuMake export. We originally settled upon a double quote
    // encoding, but found that windows quote handling behaves differently from
    // that which is expected by the Unix-based make style flagsets.
    [NotNull]
    public static string EscapePathForMake([NotNull] string path)
    {
        // We escape spaces because make may check lib deps in a rather dumb way
        // and split on spaces.
        StringBuilder buf = new StringBuilder();
        int lastIdx = 0;
        int escIdx;
        // Backslashes become '/', and spaces, tabs and '%' are prefixed with '\'. For example,
        // "C:\My Dir\a%b" becomes "C:/My\ Dir/a\%b". Trailing '/' characters are stripped
        // afterwards.
        while ((escIdx = path.IndexOfAny(SPECIAL_MAKE_CHARS, lastIdx)) >= 0)
        {
            buf.Append(path.Substring(lastIdx, escIdx - lastIdx));
            if (path[escIdx] == '\\')
            {
                buf.Append('/');
            }
            else
            {
                buf.Append('\\');
                buf.Append(path[escIdx]);
            }
            lastIdx = escIdx + 1;
        }
        if (lastIdx < path.Length)
        {
            buf.Append(path.Substring(lastIdx));
        }

        // Remove trailing '/' on directories. These can mess up string
        // literal sequences in make;
        while (buf.Length > 0 && buf[buf.Length - 1] == '/')
        {
            buf.Remove(buf.Length - 1, 1);
        }
        return buf.ToString();
    }

    [NotNull]
    public static string UnescapePathFromMake([NotNull] string path)
    {
        StringBuilder buf = new StringBuilder();
        int lastIdx = 0;
        int escIdx;
        char[] startDelim = new char[] { '\\' };
        List<char> escapes = new List<char>(SPECIAL_MAKE_CHARS);
        // A backslash followed by a special make character is dropped and the character is kept. A
        // backslash followed by anything else is kept. A backslash as the last character is
        // dropped. For example, "My\ Dir" becomes "My Dir".
        while ((escIdx = path.IndexOfAny(startDelim, lastIdx)) >= 0)
        {
            if (escIdx < path.Length - 1 && escapes.Contains(path[escIdx + 1]))
            {
                buf.Append(path.Substring(lastIdx, escIdx - lastIdx));
            }
            else if (escIdx < path.Length - 1)
            {
                buf.Append(path.Substring(lastIdx, escIdx - lastIdx + 1));
            }
            lastIdx = escIdx + 1;
        }
        if (lastIdx < path.Length)
        {
            buf.Append(path.Substring(lastIdx));
        }
        return buf.ToString();
    }

    public static bool IsCanonical([CanBeNull] string path)
    {
        return !string.IsNullOrEmpty(path) && HasCanonicalBeginning(path) && !HasRelative(path);
    }

    public bool SetBackMap([NotNull] string name, [NotNull] string value,
        out CyErr errors)
    {
        errors = CyErr.OK;
        // A name must start with "$", and its braces must be balanced at both ends: "${X}" and
        // "$X" pass, while "${X" and "$X}" fail. Dictionary.Add throws if the same name is set
        // twice.
        if (!name.StartsWith("$") || 2 > name.Length ||
            (('{' == name[1] && !name.EndsWith("}")) || ('{' != name[1] && name.EndsWith("}"))))
        {
            string s = string.Format(RensaTor.Common.Resource1.IllFormedBackmapValue, name);
            errors = new CyErr(s);
            return false;
        }

        // Values are stored with uniform separators because DoBackMapping matches them by plain
        // prefix against paths that went through the same normalisation.
        value = MakeSlashesUniform(value);
        m_backmaps.Add(name, value);
        return true;
    }


    // Canonical may only contain slashes when presumed to be used as an intermediate form
    // only, may not contain double slashes (\\\\) except for UNC paths, may not contain single dot
    // (.) or double dot (..), since these are redundant and must be removed. 
    [NotNull]
    public string CreateCanonical([NotNull] string givenPathname, [NotNull] string anchorDirectory,
        out CyErr errors)
    {
        // Trim white space, since none of these chars
        // are part of a path.
        string givenClean = MakeSlashesUniform(givenPathname).Trim();
        // No need to trim dir separator grabage, because that
        // would just eliminate a drive letter.
        string anchorClean = MakeSlashesUniform(anchorDirectory).Trim();
        return CreateCanonicalFromCleanNames(givenClean, anchorClean, out errors);
    }

    private string CreateCanonicalFromCleanNames([NotNull] string cleanGivenPathname,
        [NotNull] string cleanAnchorDirectory, out CyErr errors)
    {
        errors = CyErr.OK;
        // If the anchor directory is too small to be meaningful, don't process
        if (2 > cleanAnchorDirectory.Length)
        {
            return cleanGivenPathname;
        }

        string expanded = cleanGivenPathname;
        // Expand backmaps if any exist.
        foreach (var kvp in m_backmaps)
        {
            string expand = kvp.Key;
            string expandMod;
            string expandBrace;

            // Even though user's need only specify "BBB" as the key, we know that
            // some substrings such as comments (//) take precedence. So, we default to
            // string specifications that embrace the identifier in braces (e.g. ${BBB} )
            if (expand.StartsWith("${"))
            {
                expandBrace = expand;
                expandMod = expand.Remove(1, 1);
                expandMod = expandMod.Remove(expandMod.Length - 1);
            }
            else
            {
                expandMod = expand;
                expandBrace = expand.Remove(0, 1);
                expandBrace = "${" + expandBrace + "}";
            }

            expanded = expanded.Replace(expandBrace, kvp.Value);
            expanded = expanded.Replace(expandMod, kvp.Value);
        }

        // we should really get a rooted directory name built with the anchor.
        // However, we should do so with the specific root referenced in the anchor.
        // that root is sorta missing. So, we need to just construct these directory references on
        // the drive/backslashes at the anchor directory level by breaking them down into those atomic
        // parts.
        {
            string canonical;
            // The expanded path is combined with the anchor first and then stripped of relatives.
            // A rooted expanded path is expected to override the anchor inside Combine.
            errors = CyBasicPath.Combine(cleanAnchorDirectory, expanded, out canonical);
            if (errors.IsNotOK)
            {
                return string.Empty;
            }
            // Now we have combined two paths "anchored" from the 0th level. Now, get rid of the relatives
            // that may be otherwise underdetermined
            // We want to resolve points like    D:\Solution\..\file.smartid.
            //   That does not necessarily define an actual path and we cannot run {List,Get}FileSystemEntries because
            //   that assumes we have net access to D:\Solution, which we don't necessarily.
            //   
            // So, a simple diminish-and-combine algorithm may not apply 
            // in situations where the location is defined by backmap to be
            // URL-located, and that we do not have path combine to work with.
            //
            canonical = RemoveRelativesFromCleanPath(canonical);
            errors = CyBasicPath.GetFullPath(canonical, out canonical);
            if (errors.IsNotOK)
            {
                return string.Empty;
            }

            // Clean up doubled separators so that we ensure a clean, canonical pathname.
            if (PlatformID.Unix == m_platform)
            {
                canonical = canonical.Replace(DOUBLE_DIR_SEPERATOR, DIR_SEPERATOR);
            }
            else
            {
                // Collapsing doubled separators also turns a UNC "\\server" into "\server". The
                // check below puts the second backslash back, so any path still starting with a
                // separator here is treated as UNC.
                while (canonical.Contains(DOUBLE_DIR_SEPERATOR))
                {
                    canonical = canonical.Replace(DOUBLE_DIR_SEPERATOR, DIR_SEPERATOR);
                }

                // ..and restore the leading separator of a UNC path...
                if (canonical.StartsWith(DIR_SEPERATOR))
                {
                    canonical = DIR_SEPERATOR + canonical;
                }
            }

            // Clean up any trailing slash
            canonical = canonical.TrimEnd(Path.DirectorySeparatorChar);

            return canonical;
        }
    }

    private string CreatePersistentFromCleanNames([NotNull] string cleanGivenPathname,
        [NotNull] string cleanAnchorDirectory)
    {
        return CreatePersistentFromCleanNames(cleanGivenPathname, cleanAnchorDirectory, true);
    }

    private string CreatePersistentFromCleanNames([NotNull] string cleanGivenPathname,
        [NotNull] string cleanAnchorDirectory, bool useMacros)
    {
        string canonical = cleanGivenPathname;
        // An empty anchor, or a path without a canonical beginning, is returned unchanged with no
        // backmapping and no relative removal.
        if (0 == cleanAnchorDirectory.Length)
        {
            return canonical;
        }

        if (!HasCanonicalBeginning(canonical))
        {
            return canonical;
        }

        // Someone has to get rid of relatives
        if (HasRelative(canonical))
        {
            canonical = RemoveRelativesFromCleanPath(canonical);
        }

        // These so-called clean paths can match themselves via backmaps
        // such that, after backmap translation, they result in different clean
        // paths. This apparently can happen on user errors in specifying anchor
        // paths which, BTW, we explicitly defined to be canonical. Bad us.
        if (useMacros == true)
        {
            // The anchor is backmapped too, so that both strings use the same macro prefixes
            // before the prefix comparison below.
            this.DoBackMapping(ref canonical);
            this.DoBackMapping(ref cleanAnchorDirectory);
        }
        // Minimal number of layers that we can remove to
        // represent an absolute path. 2 = root and drive letter
        //							3 = root + first directory
        int minLayers = BeginsWithDriveLetter(canonical) ? 2 : 3;

        // Clean up any trailing slash
        canonical = canonical.TrimEnd(Path.DirectorySeparatorChar);

        // Count levels in canonical pathname.
        int pathLevels =
            canonical.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries).
                GetLength(0);

        // Our canonical path may share a common baselevel with some
        // number subdirectories under the anchor path. If so, we must build
        // a relative path reference of the form:
        //
        //	 ../../..
        // Traverse up our paths until we get to a common baseline
        // O(n)
        // We track the number of paths all along...
        int pathsAbove = 0;
        cleanAnchorDirectory = cleanAnchorDirectory.TrimEnd(Path.DirectorySeparatorChar);

        bool pathsAreRelated = false;
        // This walks the anchor up one directory at a time until it is a prefix of the canonical
        // path on a separator boundary. pathsAbove counts the levels removed and becomes the
        // number of "..\" segments. The boundary check stops "D:\ab" from matching the anchor
        // "D:\a".
        do
        {
            if (canonical.StartsWith(cleanAnchorDirectory, StringComparison.OrdinalIgnoreCase))
            {
                string diff = canonical.Remove(0, cleanAnchorDirectory.Length);
                if (0 == diff.Length || (0 < diff.Length && diff[0] == Path.DirectorySeparatorChar))
                {
                    pathsAreRelated = true;
                    break;
                }
            }
            int nextSlash = cleanAnchorDirectory.LastIndexOf(DIR_SEPERATOR);
            if (0 > nextSlash)
            {
                // no luck if we take everything out for common base directories
                break;
            }
            cleanAnchorDirectory = cleanAnchorDirectory.Remove(nextSlash);
            pathLevels--;
            pathsAbove++;
        } while (pathLevels >= minLayers);
        // If we eventually just get down to some base path, we just don't do anything. I called them
        // relative, but now we must consider them fully qualified. Or, we are have something like:
        // anchorPath = "D:\RensaTor"
        // relativePath= "D:\RensaTor\Layouts\Samples\Testregs\Testregs.module"
        // We need a check for that case here as well:
        if (0 == string.Compare(cleanAnchorDirectory, cleanGivenPathname, StringComparison.OrdinalIgnoreCase))
        {
            pathsAreRelated = true;
        }

        // For example, the anchor D:\a\b with the canonical path D:\a\c\f.txt loses "b" once
        // (pathsAbove = 1). The remainder "c\f.txt" then gets "..\", giving ..\c\f.txt.
        if (pathsAreRelated)
        {
            StringBuilder buf = new StringBuilder(canonical);
            buf.Remove(0, cleanAnchorDirectory.Length);
            while (buf.Length > 0 && buf[0] == Path.DirectorySeparatorChar)
            {
                buf.Remove(0, 1);
            }
            // When the anchor itself was a prefix, the result is written as ".\rest" so that it
            // still reads as relative to the anchor.
            if (0 == pathsAbove)
            {
                buf.Insert(0, Path.DirectorySeparatorChar);
                buf.Insert(0, ".");
            }
            else
            {
                for (int i = 0; i < pathsAbove; ++i)
                {
                    buf.Insert(0, Path.DirectorySeparatorChar);
                    buf.Insert(0, "..");
                }
            }
            // Clean up any trailing slash
            while (buf.Length > 0 && buf[buf.Length - 1] == Path.DirectorySeparatorChar)
            {
                buf.Remove(buf.Length - 1, 1);
            }
            return buf.ToString();
        }

        // Otherwise, we just return the old path as is.
        return canonical;
    }

    [NotNull]
    public string CreatePersistent([NotNull] string givenPathname, [NotNull] string anchorDirectory)
    {
        return this.CreatePersistent(givenPathname, anchorDirectory, true);
    }

    [NotNull]
    public string CreatePersistent([NotNull] string givenPathname, [NotNull] string anchorDirectory,
        bool useMacros)
    {
        // Trim white space, since none of these chars
        // are part of a path.
        string givenClean = MakeSlashesUniform(givenPathname).Trim();
        // No need to trim dir separator grabage, because that
        // would just eliminate a drive letter.
        string anchorClean = MakeSlashesUniform(anchorDirectory).Trim();
        return CreatePersistentFromCleanNames(givenClean, anchorClean, useMacros);
    }

    public void GetNames([NotNull] string givenPathname, [NotNull] string anchorDirectory,
        out string canonicalPathname,
        out string persistentPathname, out CyErr errors)
    {
        // Trim white space, since none of these chars
        // are part of a path.
        string givenClean = MakeSlashesUniform(givenPathname).Trim();
        // No need to trim dir separator grabage, because that
        // would just eliminate a drive letter.
        string anchorClean = MakeSlashesUniform(anchorDirectory).Trim();
        canonicalPathname = CreateCanonicalFromCleanNames(givenClean, anchorClean, out errors);
        persistentPathname = CreatePersistentFromCleanNames(givenClean, anchorClean);
        // Anchored canonical names are not allowed to have relatives (they become absolutes).
        // Persistent pathnames are not allowed to have long (actual) pathnames (they are virtualized via backmaps)
        // and not typically allowed to have relatives either (but we know exceptions do apply).
    }

    [NotNull]
    public static string MakeSlashesUniform([CanBeNull] string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }

        string result;
        string DIR_SEPSTR = DIR_SEPERATOR;
        string DOUBLE_DIR_SEPSTR = DIR_SEPSTR + DIR_SEPSTR;

        // First, turn everything to a "canonical replacement" - i.e. something we can rule against.
        // That sets up all the paths in the single "canonically pathnames seperated by slashes" style.
        // Since it's the easiest test to run, and since it will be true in most cases, it must
        // apply quickly;
        result = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        // Repeated separators collapse to one. A leading pair is restored below on Windows so that
        // UNC paths keep their "\\server" form.
        while (result.Contains(DOUBLE_DIR_SEPSTR))
        {
            // The replacement strings has the form, e.g. two repeates of "/" = "//"
            // No parens are necessary around the multiplication, it's just a string.
            // We lose the first one, by the way.
            result = result.Replace(DOUBLE_DIR_SEPSTR, DIR_SEPSTR);
        }
        // Now, take care of leading garbage that happens to have alt-slash as it prefix
        // and that trimming will render into one slash. This should translate the
        // UNC forms equally and therefore appear consistent.
        if (path.StartsWith("//") || path.StartsWith(DOUBLE_DIR_SEPSTR))
        {
            if (PlatformID.Unix != Environment.OSVersion.Platform)
            {
                if (result.StartsWith(DIR_SEPSTR))
                {
                    result = DIR_SEPSTR + result;
                }
            }
        }
        return result;
    }

    [NotNull]
    public static string ShortenPath(string path, int preferredCharacterCount)
    {
        // Algorithm: if efficiency is that much more valuable than code bloat, implement the
        // natural implementation of removing from first element until it is "short enough".
        // However, it should be smarter than that. It should highlight the name and also
        // highlight the drive. The remaining is what gets shortened.
        if (path.Length <= preferredCharacterCount)
        {
            return path;
        }

        string toshorten = path;
        int sumOfNewStringFragments = 0;

        CyErr err;
        string rootPath = GetPathRoot(toshorten, out err);
        // The file name defined here is the one that is
        // always the last full string fragment in the full path.
        string fileName = Path.GetFileName(toshorten);
        sumOfNewStringFragments += rootPath.Length + fileName.Length + 1;
        // We're going to always preserve the file name and the drive, so now we know
        // how to set up the counters.
        toshorten = toshorten.Remove(toshorten.IndexOf(fileName), fileName.Length);
        toshorten = toshorten.Remove(0, rootPath.Length);
        string[] strs = toshorten.Split(Path.DirectorySeparatorChar);
        string subst = fileName;
        sumOfNewStringFragments += 3;
        if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            sumOfNewStringFragments++;
        }
        // If even the root and file name exceed the limit, the result is just root\...\file, which
        // may still be longer than preferred.
        if (sumOfNewStringFragments >= preferredCharacterCount)
        {
            // move along, nothing else to do.
            return Path.Combine(Path.Combine(rootPath, "..."), fileName);
        }
        for (int i = strs.Length - 1; i >= 0; i--)
        {
            // Do we add one to the directory + the length for the directory marker (\)
            // to get to the beginning of the next fragment (directory component)?
            //   Yes, but we are only going to consider the strings,
            //         ignoring empty strings, since they represent nothing in the path.
            if (!string.IsNullOrEmpty(strs[i]))
            {
                // Stop as soon as the next fragment would exceed the preferred length.
                if ((sumOfNewStringFragments + strs[i].Length + 1) > preferredCharacterCount)
                {
                    break;
                }
                subst = Path.Combine(strs[i], subst);
                sumOfNewStringFragments += strs[i].Length + 1;
            }
        }
        subst = Path.Combine("...", subst);
        subst = Path.Combine(rootPath, subst);
        return subst;
    }

    public static string GetDirectoryName(string path, out CyErr err)
    {
        err = CyErr.OK;
        string val = String.Empty;
        try
        {
            val = Path.GetDirectoryName(path);
        }
        catch (Exception e)
        {
            err = new CyErr(e);
        }
        return val;
    }

    public static string GetFileName(string path, out CyErr err)
    {
        err = CyErr.OK;
        string val = String.Empty;
        try
        {
            val = Path.GetFileName(path);
        }
        catch (Exception e)
        {
            err = new CyErr(e);
        }
        return val;
    }

    public static string GetPathRoot(string path, out CyErr err)
    {
        err = CyErr.OK;
        string val = String.Empty;

        try
        {
            // Not sure this is really necessary.
            // It seems to trim to work inside the Path class.
            if (path.Length > MAX_DIR_LENGTH)
            {
                path = path.Substring(0, MAX_DIR_LENGTH);
            }
            val = Path.GetPathRoot(path);
        }
        catch (Exception e)
        {
            err = new CyErr(e);
        }

        return val;
    }

    public static string RemoveRelatives([CanBeNull] string absolute)
    {
        if (string.IsNullOrEmpty(absolute))
        {
            return absolute;
        }

        // Just in case somebody else didn't do this...
        string cleanAbsolute = MakeSlashesUniform(absolute).Trim();
        return RemoveRelativesFromCleanPath(cleanAbsolute);
    }

    private static string RemoveRelativesFromCleanPath([CanBeNull] string cleanAbsolute)
    {
        if (string.IsNullOrEmpty(cleanAbsolute))
        {
            return cleanAbsolute;
        }

        CyErr err;

        // If this is defined against some directory above the root of the path (i.e. relative to "C:\..\blah")
        // the we'll just leave it as is and let the caller be responsible for error-proofing what they send us.
        string expanded = cleanAbsolute;
        // A path starting with ".." has nothing to resolve against and is returned unchanged.
        string[] levels = expanded.Split(Path.DirectorySeparatorChar);
        if (levels[0] == "..")
        {
            return expanded;
        }

        // Every point in a relative path removes itself, relative to its position in the sequence of paths
        // and every back-up (\..) one directory count, relative to its position in the
        // sequence of paths.
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] == ".")
            {
                levels[i] = null;
            }
            else if (levels[i] == "..")
            {
                levels[i] = null;
                int j = i - 1;
                for (; j >= 0; --j)
                {
                    if (levels[j] != null)
                    {
                        break;
                    }
                }
                // If we can't up-back-up, we must be a problem, but is that a problem here?
                if (j >= 0)
                {
                    levels[j] = null;
                }
            }
        }
        // Finally, stick all the non-null paths back together forming a probably
        // lame but hopefully more correct pathname
        StringBuilder buf = new StringBuilder();
        for (int i = 0; i < levels.Length; ++i)
        {
            // The last segment is appended without a separator, so the result has no trailing
            // separator.
            if (i == levels.Length - 1) // avoid the trailing seperator
            {
                buf.Append(levels[i]);
                break;
            }
            // eliminate the artifacts of the relatives removal we did
            // above to stick the final path back together...
            if (levels[i] != null)
            {
                buf.Append(levels[i]);
                buf.Append(Path.DirectorySeparatorChar);
            }
        }
        string merged = buf.ToString();
        // See whether we need to put the drive
        // specification back on this pathname...
        string mergedroot = GetPathRoot(merged, out err);
        if (string.IsNullOrEmpty(mergedroot))
        {
            string origroot = GetPathRoot(cleanAbsolute, out err);
            merged = Path.Combine(origroot, merged);
        }
        return merged;
    }

    public static bool IsRooted([CanBeNull] string path)
    {
        return IsRooted(path, true);
    }

    public static bool HasCanonicalBeginning([CanBeNull] string path)
    {
        return IsRooted(path, false);
    }

    public static bool ArePathsTheSame([NotNull] string path1, [NotNull] string path2)
    {
        // In a large part, .NET doesn't tolerate slash/case mixups despite what some programmers might think,
        // so, take care of that up front...
        path1 = MakeSlashesUniform(path1).Trim();
        path2 = MakeSlashesUniform(path2).Trim();
        path1 = RemoveRelativesFromCleanPath(path1);
        path2 = RemoveRelativesFromCleanPath(path2);
        // Both paths go through slash normalisation and relative removal before a case-insensitive
        // ordinal compare. No file system access happens here.
        return path1.Equals(path2, StringComparison.OrdinalIgnoreCase);
    }

    public static bool ArePathsTheSame([NotNull] string path1, [NotNull] string path2,
        bool getLongNames)
    {
        // An empty long name means the path could not be resolved as a file, so the input form is
        // compared instead.
        if (getLongNames)
        {
            // We can't really know what kind of path will be given to us in
            // GetLongPathName, especially if it is relative. So, we'll just check the input path
            // names for NonZero-ness and proceed from there...
            string longPath1 = GetLongPathName(path1);
            string longPath2 = GetLongPathName(path2);
            if (string.Empty != longPath1)
            {
                path1 = longPath1;
            }
            if (string.Empty != longPath2)
            {
                path2 = longPath2;
            }
        }
        return ArePathsTheSame(path1, path2);
    }

	// Returns err if the name could not be found
	public static CyErr FindFirstAvailable(string location, string nameTemplate, string extension, int startIdx, out string name)
	{
		if (!nameTemplate.Contains("#"))
		{
			name = nameTemplate;
			return new CyErr("Invalid format of Name Template");
		}

		try
		{
			List<string> list = new List<string>(Directory.GetFileSystemEntries(location));
			// Each '#' is replaced by the index with at least two digits (3 gives "03", 123 gives
			// "123"). A name is free when location\name+extension is not among the directory
			// entries, compared as exact strings.
			for (int i = startIdx; i < 500000; i++)
			{
				string numName = nameTemplate.Replace("#", string.Format("{0:00}", i));

				if (!list.Contains(Path.Combine(location, numName + extension)))
				{
					name = numName;
					return CyErr.Ok;
				}
			}
		}
		catch (System.IO.DirectoryNotFoundException)
		{
			name = nameTemplate.Replace("#", string.Format("{0:00}", startIdx));
			return CyErr.Ok;
		}
		catch (Exception e)
		{
			name = nameTemplate;
			return new CyErr(e);
		}
		name = nameTemplate;
		return new CyErr("500000 attempts were made, name could not be found");
	}
	
	/// <summary>
	/// Any path beginning with a backmap value has that value replaced by the backmap name. Replace
	/// affects all occurrences, and the maps run in dictionary order, so later maps see the path
	/// already rewritten by earlier ones.
	/// </summary>
	private void DoBackMapping(ref string path)
	{
		path = MakeSlashesUniform(path);
		foreach (KeyValuePair<string, string> kvp in m_backmaps)
		{
			if (path.StartsWith(kvp.Value))
			{
				path = path.Replace(kvp.Value, kvp.Key);
			}
		}
	}
	
	private static bool BeginsWithDriveLetter(string path)
	{
		// C:\ is the minimal number of characters to indicate a drive letter.
		if (3 > path.Length)
		{
			return false;
		}

		// Next, test the drive letter...
		if (('a' <= path[0] && path[0] <= 'z') || ('A' <= path[0] && path[0] <= 'Z'))
		{
			if (path[1] == ':')
			{
				// A UNC prefix of two backslashes counts as rooted only when both characters are
				// backslashes; with allowAltDirSeparator false, a drive path must use the primary
				// separator, so "C:/x" fails while "C:\x" passes.
				if (path[2] == Path.DirectorySeparatorChar ||
					path[2] == Path.AltDirectorySeparatorChar)
				{
					return true;
				}
			}
		}
		return false;
	}
	private static bool IsRooted(string path, bool allowAltDirSeparator)
	{
		PlatformID platform = Environment.OSVersion.Platform;
		// Rooted paths on UNIX just begin with a
		// slash (/) character. Absolute paths on windows begin with a drive
		// letter.
		if (PlatformID.Unix == platform)
		{
			return path.Length >= 1 && path[0] == '/';
		}
		// C:\ is the minimal number of characters to indicate a drive letter.
		if (3 > path.Length)
		{
			return false;
		}
		// Paths of the form \\server\share\
		if (path[0] == '\\' && path[1] == '\\')
		{
			return true;
		}
		// Next, test the drive letter...
		if (!allowAltDirSeparator)
		{
			return BeginsWithDriveLetter(path) && path[2] == Path.DirectorySeparatorChar;
		}
		else
		{
			return BeginsWithDriveLetter(path);
		}
	}
	
	/// <summary>
	/// Only interior segments with a separator on both sides are detected: "a\..\b" counts, but a
	/// trailing "a\.." or a leading "..\" does not.
	/// </summary>
	private static bool HasRelative(string path)
	{
		// Relative path segments found in an otherwise absolute path
		// have the forms \.\ and \..\ (with this class' separator char).
		string seperator = DIR_SEPERATOR;
		string upHead = seperator + "." + seperator;
		string upTail = seperator + ".." + seperator;
		return path.Contains(upHead) || path.Contains(upTail);
	}

	// enumerators cannot be used for someone to write to the dictionary (For x in y).
    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
        return m_backmaps.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_backmaps.GetEnumerator();
    }

    private readonly Dictionary<string, string> m_backmaps;
    private PlatformID m_platform;
    private static readonly string DIR_SEPERATOR = Path.DirectorySeparatorChar.ToString();
    private static readonly string DOUBLE_DIR_SEPERATOR = DIR_SEPERATOR + DIR_SEPERATOR;

    private readonly static char[] SPECIAL_MAKE_CHARS = new char[]
        {
            (char)0x20, // space
            (char)0x09, // tab
            (char)0x25, // '%'
            (char)0x5C  // '\\'
        };

	private static readonly Regex m_envVarRegExp = new Regex(
			 @"\$(:?{([^\$\{}/\\]+)}|([^\$\{}/\\]+))" // Backmap test (environ var name), e.g AAA or ${AAA}...
			 ,
			 RegexOptions.Compiled);
}

// ==========================================
[DebuggerDisplay("Indent={Indent} Level={Level}")]
[CySerializable(Version = 1)]
public class CyPrintStyle
{
    protected CyPrintStyle(CyArchiver ar)
    {
    }

    public const int INDENTLEN = 4;

    public CyPrintStyle()
        : this(0, CyPrintStyleLevel.EVERYTHING)
    {
    }

    public CyPrintStyle(int initialIndent)
        : this(initialIndent, CyPrintStyleLevel.EVERYTHING)
    {
    }

    public CyPrintStyle(int intialIndent, CyPrintStyleLevel level)
    {
        m_indent = intialIndent;
        m_level = level;
    }

    public CyPrintStyle(CyPrintStyle style)
        : this(style.m_indent, style.m_level)
    {
    }

    public int Indent
    {
        get { return m_indent; }
        set { m_indent = value; }
    }

    public void IncrIndent()
    {
        m_indent += INDENTLEN;
    }

    public void DecrIndent()
    {
        // Indent is not clamped, so unbalanced calls can make it negative. PrintIndent then writes
        // nothing, and PadLeft would throw.
        m_indent -= INDENTLEN;
    }

    public void LessDetail()
    {
        // Detail steps down one level and stays at BOTTOMLINE. MoreDetail mirrors this and stays
        // at MORETHANTHAT.
        switch (m_level)
        {
            case CyPrintStyleLevel.BOTTOMLINE: break;
            case CyPrintStyleLevel.SUMMARIES:
                m_level = CyPrintStyleLevel.BOTTOMLINE; break;
            case CyPrintStyleLevel.DETAILS:
                m_level = CyPrintStyleLevel.SUMMARIES; break;
            case CyPrintStyleLevel.EVERYTHING:
                m_level = CyPrintStyleLevel.DETAILS; break;
            case CyPrintStyleLevel.MORETHANTHAT:
                m_level = CyPrintStyleLevel.EVERYTHING; break;
            default: break;
        }
    }

    public void MoreDetail()
    {
        switch (m_level)
        {
            case CyPrintStyleLevel.BOTTOMLINE:
                m_level = CyPrintStyleLevel.SUMMARIES; break;
            case CyPrintStyleLevel.SUMMARIES:
                m_level = CyPrintStyleLevel.DETAILS; break;
            case CyPrintStyleLevel.DETAILS:
                m_level = CyPrintStyleLevel.EVERYTHING; break;
            case CyPrintStyleLevel.EVERYTHING:
                m_level = CyPrintStyleLevel.MORETHANTHAT; break;
            case CyPrintStyleLevel.MORETHANTHAT: break;
            default: break;
        }
    }

    public CyPrintStyleLevel Level
    {
        get { return m_level; }
        set { m_level = value; }
    }

    public void PrintIndent(TextWriter dst)
    {
        PrintIndent(dst, Indent);
    }

    [NotNull]
    public string IndentText
    {
        get {
            // Oddly enough, this is the shortest way to get this if there isn't a shared padding routine.
            string spaces = "";
            return spaces.PadLeft(Indent, ' ');
        }
    }

    public static void PrintIndent(TextWriter dst, CyPrintStyle style)
    {
        PrintIndent(dst, style.Indent);
    }

    public static void PrintIndent(TextWriter dst, int indent)
    {
        for (int i = 0; i < indent; ++i)
        {
            dst.Write(' ');
        }
    }

    public static void PrintHeader(TextWriter dst, CyPrintStyle style, string header)
    {
        // BOTTOMLINE prints nothing, SUMMARIES prints only a blank line, and any other level
        // prints the header between two indented rules.
        switch (style.Level)
        {
            case CyPrintStyleLevel.BOTTOMLINE:
                break;
            case CyPrintStyleLevel.SUMMARIES:
                dst.WriteLine();
                break;
            default:
                const string line = "------------------------------------------------------------";
                dst.WriteLine();
                PrintIndent(dst, style);
                dst.WriteLine(line);
                PrintIndent(dst, style);
                dst.WriteLine(header);
                PrintIndent(dst, style);
                dst.WriteLine(line);
                break;
        }
    }

    // file local members...
    protected static void Cout(string str, char eol)
    {
        // A null message prints as empty.
        if (str == null)
        {
            str = "";
        }

        int ln = str.Length;
        System.Console.Write(str);

        // clear residual chars
        for (int i = ln; i < lastCoutLen; ++i)
        {
            System.Console.Write(' ');
        }
        System.Console.Write(eol);
        lastCoutLen = ln;
    }

    public static void CoutStatus(string str)
    {
        Cout(str, '\r');
    }

    public static void CoutStatus(string format, params object[] args)
    {
        CoutStatus(string.Format(format, args));
    }

    public static void CoutMessage(string str)
    {
        Cout(str, '\n');
    }

    public static void CoutMessage(string format, params object[] args)
    {
        CoutMessage(string.Format(format, args));
    }

    private CyPrintStyleLevel m_level;
    private int m_indent;

    private static int lastCoutLen = 0;
}

public class CyProfTimer
{
    public CyProfTimer()
        : this(string.Empty)
    {
    }

    public CyProfTimer(string label)
        : this(label, false)
    {
    }

    public CyProfTimer(string label, bool forceDateTimeMethod)
    {
        long highFreq = System.Diagnostics.Stopwatch.Frequency;
        // A frequency of 1000 is treated as having no real high-resolution counter, and the timer
        // falls back to DateTime.UtcNow differences.
        if (forceDateTimeMethod || (highFreq == 1000))
        {
            // You either don't have a high res timer available, or
            // were told to force the use of our DateTime method instead.
            m_isHighRes = false;
        }
        else
        {
            // The factor converts Stopwatch ticks to TimeSpan ticks (10,000,000 per second). For
            // example, at a frequency of 3,000,000 the factor is about 3.333, so 3,000,000 counter
            // ticks become 10,000,000 TimeSpan ticks, which is 1 s.
            m_highResFactor = 1.0 / highFreq * 10000000.0;
            m_isHighRes = true;
        }
        // A new timer is already running; construction starts it.
        Start(label);
    }

    public void Start()
    {
        Start(null);
    }

    public void Start(string label)
    {
        if (label != null)
        {
            m_label = label;
        }
        m_isActive = true;
        m_total = TimeSpan.Zero;
        m_slice = TimeSpan.Zero;
        if (m_isHighRes == true)
        {
            m_highResPriorTime = System.Diagnostics.Stopwatch.GetTimestamp();
        }
        else
        {
            m_priorTime = System.DateTime.UtcNow;
        }
    }

    public void Reset()
    {
        // After Reset the timer is inactive and must be started or resumed before Latch
        // accumulates again.
        m_isActive = false;
        m_total = TimeSpan.Zero;
        m_slice = TimeSpan.Zero;
        m_priorTime = DateTime.MinValue;
        m_highResPriorTime = 0;
    }

    public void Stop()
    {
        this.Stop(true);
    }

    /// <summary>
    /// Latch the timer, but also report if so desired...
    /// </summary>
    /// <param name="isPrintTimeSpan"></param>
    public void Stop(bool isPrintTimeSpan)
    {
        this.Latch();

        if (isPrintTimeSpan == true)
        {
            this.PrintTimeSpan(null, this.TotalTimeString(""));
        }
    }

    /// <summary>
    /// Zero slice and start above again...
    /// </summary>
    public void Latch()
    {
        Latch(null);
    }

    /// <summary>
    /// Latch the timer, then output an output string with whatever tag you desire...
    /// </summary>
    /// <param name="tag"></param>
    public void Latch(string tag)
    {
        if (m_isHighRes == true)
        {
            long curTicks = System.Diagnostics.Stopwatch.GetTimestamp();

            // An inactive timer only records the current time on Latch. Nothing is added to the
            // slice or total, so time spent suspended is not counted.
            if (m_isActive)
            {
                // The Stopwatch tick delta is scaled to 100 ns TimeSpan ticks with
                // m_highResFactor, so slices stay correct whatever the counter frequency is.
                long change = curTicks - m_highResPriorTime;
                long changeInTicks = (long)(change * m_highResFactor);

                m_slice = System.TimeSpan.FromTicks(changeInTicks);
                m_total += m_slice;
            }
            m_highResPriorTime = curTicks;
        }
        else
        {
            System.DateTime curTime = DateTime.UtcNow;
            if (m_isActive)
            {
                m_slice = curTime.Subtract(m_priorTime);
                m_total += m_slice;
            }
            m_priorTime = curTime;
        }
        
        if (tag != null)
        {
            this.PrintTimeSpan(tag, this.LatchTimeString(""));
        }
    }

    public void Suspend(string tag)
    {
        Latch(tag);
        m_isActive = false;
    }

    public void Suspend()
    {
        Suspend(null);
    }

    public void Resume()
    {
        if (m_isHighRes == true)
        {
            m_highResPriorTime = System.Diagnostics.Stopwatch.GetTimestamp();
        }
        else
        {
            m_priorTime = System.DateTime.UtcNow;
        }
        m_isActive = true;
        // The slice is cleared, but the total keeps counting from before the suspension.
        m_slice = TimeSpan.Zero;
    }

    public void SuspendAndClear()
    {
        Suspend(null);
        ClearTimes();
    }

    public void ClearTimes()
    {
        m_slice = TimeSpan.Zero;
        m_total = TimeSpan.Zero;
    }

    public void PrintTimeSpan(string tag, string duration)
    {
        string hdr1 = (tag == null) ? "" : tag;

        // The tag is placed directly after the label with no separator.
        string msg = string.Format("CyProfTimer: {0}{2}: {1} sec", Label, duration, hdr1);
        if (CyApp.GetCurrentApp() != null)
        {
            CyApp.CurrentMsgMgr.WriteLine(msg);
        }
        else
        {
            Console.WriteLine(msg);
        }
    }

    public string Label
    {
        get { return m_label; }
        set { m_label = value; }
    }

    public System.TimeSpan TotalTimeSpan
    {
        get { return m_total; }
    }

    public System.TimeSpan LatchTimeSpan
    {
        get { return m_slice; }
    }

    public bool IsHighRes
    {
        get { return m_isHighRes; }
    }

    public string TotalTimeString(string suffix)
    {
        return this.FormatTimeSpan(TotalTimeSpan, suffix);
    }

    public string LatchTimeString(string suffix)
    {
        return this.FormatTimeSpan(LatchTimeSpan, suffix);
    }

    public string FormatTimeSpan(TimeSpan span, string suffix)
    {
        double totalTimeSec = span.TotalSeconds;

        // Seconds are right-aligned in 14 columns with seven decimals, for example "
        // 1.5000000".
        return string.Format("{0,14:F7}{1}", totalTimeSec, suffix);
    }

    private string m_label;
    private bool m_isActive;
    private bool m_isHighRes;
    private System.TimeSpan m_total;
    private System.TimeSpan m_slice;
    private System.DateTime m_priorTime;
    private double m_highResFactor;
    private long m_highResPriorTime;
}
}
