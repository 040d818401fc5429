/*
 * Two IES entries are equal when their paths end in the same file name without extension, so
 * same-named files in different folders match.
 */
using System.Collections.Generic;

namespace ralneDex.IES
{
	public class IES_Comparer : IEqualityComparer<FX64_IES>
	{
		bool IEqualityComparer<FX64_IES>.Equals(FX64_IES x, FX64_IES y)
		{
			return System.IO.Path.GetFileNameWithoutExtension(x.FilePath).Equals(System.IO.Path.GetFileNameWithoutExtension(y.FilePath));
		}
		int IEqualityComparer<FX64_IES>.GetHashCode(FX64_IES obj)
		{
			return System.IO.Path.GetFileNameWithoutExtension(obj.FilePath).GetHashCode();
		}
	}
}
