namespace EVDAFEN
{
	using System;
	using UnityEngine;
	
	/// <summary>
	/// A representation of a version number string.
	/// </summary>
	public struct VersionNumber
	{
		public int Major;
		public int Minor;
		public int Revision;
		public int Build;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.VersionNumber"/> struct by parsing a number string.
		/// </summary>
		/// <param name='pVersion'>
		/// The number string to parse.
		/// </param>
		public VersionNumber(string pVersion)
		{
			// Missing parts default to 0 and Build to -1, meaning no build number. "1.2" gives
			// 1.2.0 with no build.
			Major = Minor = Revision = 0;
			Build = -1;
			
			if (!string.IsNullOrEmpty(pVersion)) {
				// Parts after the fourth are ignored, so "1.2.3.4.5" parses as 1.2.3.4.
				var split = pVersion.Split(new char[]{'.'});
				
				bool valid = true;
				if (split.Length >= 1) {
					// Any unparsable part resets the whole value, so "1.x" becomes 0.0.0 with no
					// build, plus a warning.
					valid &= int.TryParse(split[0], out Major);
				}
				if (split.Length >= 2) {
					valid &= int.TryParse(split[1], out Minor);
				}
				if (split.Length >= 3) {
					valid &= int.TryParse(split[2], out Revision);
				}
				if (split.Length >= 4) {
					valid &= int.TryParse(split[3], out Build);
				}
				
				if (!valid) {
					Debug.LogWarning(string.Format("Failed to parse version string \"{0}\"", pVersion));
					Major = Minor = Revision = 0;
					Build = -1;
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether or not the has build number.
		/// </summary>
		/// <value>
		/// <c>true</c> if has build number; otherwise, <c>false</c>.
		/// </value>
		public bool HasBuildNumber
		{
			get
			{
				return Build >= 0;
			}
		}
		
		/// <summary>
		/// Check this VersionNumber for equality with an arbitrary object.
		/// </summary>
		/// <returns>
		/// True if this VersionNumber is equal to another object.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj is VersionNumber) {
				var compare = (VersionNumber)obj;
				if (Major != compare.Major ||
					Minor != compare.Minor ||
					Revision != compare.Revision) {
					return false;
				}
				
				if (HasBuildNumber && compare.HasBuildNumber && Build != compare.Build) {
					return false;
				}
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Return a hash code based on the numbers of this VersionNumber.
		/// </summary>
		/// <returns>
		/// Hashcode
		/// </returns>
		public override int GetHashCode()
		{
			// The build is left out, as Equals ignores it when one side has none.
			return Major ^ Minor ^ Revision;
		}
		
		public override string ToString()
		{
			return ToString(true);
		}
		
		public string ToString(bool includeBuild)
		{
			string retVal = Major.ToString();
			// The build part is printed only when present, so a parsed "1.2" prints as "1.2.0".
			if (Minor >= 0) {
				retVal += "." + Minor.ToString();
			}
			if (Revision >= 0) {
				retVal += "." + Revision.ToString();
			}
			if (includeBuild && Build >= 0) {
				retVal += "." + Build.ToString();
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Comparison operator that checks if two VersionNumbers are equal.
		/// </summary>
		/// <param name='lhs'>
		/// Left hand side of operator.
		/// </param>
		/// <param name='rhs'>
		/// Right hand side of operator.
		/// </param>
		/// <returns>
		/// Result.
		/// </returns>
		public static bool operator ==(VersionNumber lhs, VersionNumber rhs)
		{
			return lhs.Equals(rhs);
		}
		
		/// <summary>
		/// Comparison operator that checks if two VersionNumbers are not equal.
		/// </summary>
		/// <param name='lhs'>
		/// Left hand side of operator.
		/// </param>
		/// <param name='rhs'>
		/// Right hand side of operator.
		/// </param>
		/// <returns>
		/// Result.
		/// </returns>
		public static bool operator !=(VersionNumber lhs, VersionNumber rhs)
		{
			return !(lhs == rhs);
		}
		
		/// <summary>
		/// Comparison operator that checks if the left hand VersionNumber is less than or equal to the right hand
		/// VersionNumber.
		/// </summary>
		/// <param name='lhs'>
		/// Left hand side of operator.
		/// </param>
		/// <param name='rhs'>
		/// Right hand side of operator.
		/// </param>
		/// <returns>
		/// Result.
		/// </returns>
		public static bool operator <=(VersionNumber lhs, VersionNumber rhs)
		{
			if (lhs.Major > rhs.Major) {
				return false;
			}
			
			if (lhs.Major == rhs.Major && lhs.Minor > rhs.Minor) {
				return false;
			}
			
			if (lhs.Major == rhs.Major && lhs.Minor == rhs.Minor && lhs.Revision > rhs.Revision) {
				return false;
			}
			
			if (lhs.HasBuildNumber && rhs.HasBuildNumber && lhs.Major == rhs.Major && lhs.Minor == rhs.Minor && lhs.Revision == rhs.Revision && lhs.Build > rhs.Build) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Comparison operator that checks if the left hand VersionNumber is greater than the right hand VersionNumber.
		/// </summary>
		/// <param name='lhs'>
		/// Left hand side of operator.
		/// </param>
		/// <param name='rhs'>
		/// Right hand side of operator.
		/// </param>
		/// <returns>
		/// Result.
		/// </returns>
		public static bool operator >(VersionNumber lhs, VersionNumber rhs)
		{
			// Defined as the negation of <=, so versions that differ only in a build present on
			// one side are never greater than each other.
			return !(lhs <= rhs);
		}
		/// <summary>
		/// Comparison operator that checks if the left hand VersionNumber is greater than or equal to the right hand
		/// VersionNumber.
		/// </summary>
		/// <param name='lhs'>
		/// Left hand side of operator.
		/// </param>
		/// <param name='rhs'>
		/// Right hand side of operator.
		/// </param>
		/// <returns>
		/// Result.
		/// </returns>
		public static bool operator >=(VersionNumber lhs, VersionNumber rhs)
		{
			// Mirrors <= with the comparisons reversed, under the same build rule.
			if (lhs.Major < rhs.Major) {
				return false;
			}
			
			if (lhs.Major == rhs.Major && lhs.Minor < rhs.Minor) {
				return false;
			}
			
			if (lhs.Major == rhs.Major && lhs.Minor == rhs.Minor && lhs.Revision < rhs.Revision) {
				return false;
			}
			
			if (lhs.HasBuildNumber && rhs.HasBuildNumber && lhs.Major == rhs.Major && lhs.Minor == rhs.Minor && lhs.Revision == rhs.Revision && lhs.Build < rhs.Build) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Comparison operator that checks if the left hand VersionNumber is less than the right hand VersionNumber.
		/// </summary>
		/// <param name='lhs'>
		/// Left hand side of operator.
		/// </param>
		/// <param name='rhs'>
		/// Right hand side of operator.
		/// </param>
		/// <returns>
		/// Result.
		/// </returns>
		public static bool operator <(VersionNumber lhs, VersionNumber rhs)
		{
			// Defined as the negation of >=.
			return !(lhs >= rhs);
		}
	}
}
