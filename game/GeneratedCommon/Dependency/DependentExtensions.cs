/*
 * Extension methods that hand a repository to objects implementing IDependent<TRepository>. The
 * object overload tests the runtime type, so anything that does not implement the interface is
 * passed over. The With variants return the instance or sequence they were given, which allows
 * chaining at the point of creation.
 */
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Dependency
{
	/// <summary>
	/// IDependent を実装する型にリポジトリを設定する拡張メソッド
	/// </summary>
	public static class DependentExtensions
	{
		/// <summary>
		/// IDependent ならリポジトリを設定する。それ以外は何もしない。
		/// </summary>
		public static void SetRepository<TRepository>(this object instance, TRepository repository)
		{
			// A null instance fails the pattern test, so the call does nothing.
			if (instance is IDependent<TRepository> x) x.SetRepository(repository);
		}

		/// <summary>
		/// リポジトリを設定する。null の時は何もしない。
		/// </summary>
		public static void SetRepository<TRepository>(this IDependent<TRepository> instance, TRepository repository) => instance?.SetRepository(repository);

		/// <summary>
		/// 各要素にリポジトリを設定する。
		/// </summary>
		public static void SetRepository<T, TRepository>(this IEnumerable<T> instances, TRepository repository)
		{
			if (instances == null) return;
			// The cast to object selects the type-testing overload, so null elements and elements
			// that do not implement IDependent are skipped.
			foreach (var x in instances) SetRepository<TRepository>((object)x, repository);
		}

		/// <summary>
		/// インスタンスにリポジトリを設定する。null の時は既定値を返す。
		/// </summary>
		public static TInstance With<TInstance, TRepository>(this TInstance instance, TRepository masters)
			where TInstance : IDependent<TRepository>
		{
			// For a value type, instance is never null and this branch never runs.
			if (instance == null)
			{
				return default(TInstance);
			}

			instance.SetRepository(masters);
			return instance;
		}

		/// <summary>
		/// 各インスタンスにリポジトリを設定する。null の時は空のシーケンスを返す。
		/// </summary>
		public static IEnumerable<TInstance> With<TInstance, TRepository>(this IEnumerable<TInstance> instances, TRepository masters)
			where TInstance : IDependent<TRepository>
		{
			if (instances == null)
			{
				return new TInstance[0];
			}

			// Select is lazy: each element gets the repository only when the returned sequence is
			// enumerated, and gets it again on every enumeration.
			return instances.Select(x => With<TInstance, TRepository>(x, masters));
		}

		/// <summary>
		/// 配列の各インスタンスにリポジトリを設定する。
		/// </summary>
		public static TInstance[] With<TInstance, TRepository>(this TInstance[] instances, TRepository masters)
			where TInstance : IDependent<TRepository>
		{
			// ToArray enumerates at once, so every element has the repository on return. A null
			// array passes through AsEnumerable as null and comes back as an empty array.
			return With<TInstance, TRepository>(instances.AsEnumerable(), masters).ToArray();
		}
	}
}
