/*
 * Finds concrete types, meaning neither abstract nor interfaces, defined in assemblies, optionally
 * narrowed to those assignable to a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velsara.Common.Extensions
{
	public static class AssemblyExtensions
	{
		public static IEnumerable<TypeInfo> GetCreatableDefinedTypes(this Assembly assembly)
		{
			return assembly.DefinedTypes.Where(x => !x.IsAbstract && !x.IsInterface);
		}

		public static IEnumerable<TypeInfo> GetCreatableDefinedTypes(this Assembly assembly, Type forType)
		{
			return assembly.GetCreatableDefinedTypes().Where(forType.IsAssignableFrom);
		}

		/// <summary>
		/// Collects results from the assembly of each passed type into a hash set, so types are not
		/// repeated when several passed types share an assembly.
		/// </summary>
		public static IEnumerable<TypeInfo> GetCreatableDefinedTypesFromTypeAssembly(Type forType = null, params Type[] types)
		{
			var hashSet = new HashSet<TypeInfo>();

			foreach (var type in types)
			{
				foreach (var item in forType == null ? type.Assembly.GetCreatableDefinedTypes() : type.Assembly.GetCreatableDefinedTypes(forType))
				{
					hashSet.Add(item);
				}
			}

			return hashSet;
		}
	}
}
