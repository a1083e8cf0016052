/*
 * Bundles several cancellation tokens, each tagged with a key, and reports which key's token has
 * fired. IsCancellationRequested scans the entries in order, Register hooks one callback onto
 * every token, and Convert builds a new bundle whose keys are mapped and whose tokens are
 * unchanged. Equality compares the array reference, not its contents, so two bundles built from
 * equal but separate arrays are unequal. None and every default bundle hold a null array and
 * compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;

namespace GeneratedCommon.Tasks
{
	public struct CancellationTokenBundle<TDiscriminator> : IEquatable<CancellationTokenBundle<TDiscriminator>>
	{
		private readonly KeyValuePair<TDiscriminator, CancellationToken>[] _tokens;

		/// <summary>
		/// Stores the caller's array itself, so equality follows that array instance.
		/// </summary>
		public CancellationTokenBundle(params KeyValuePair<TDiscriminator, CancellationToken>[] tokens)
		{
			_tokens = tokens;
		}

		public CancellationTokenBundle(IEnumerable<KeyValuePair<TDiscriminator, CancellationToken>> tokens)
			: this(tokens.ToArray())
		{
		}

		/// <summary>
		/// The default bundle, such as None, holds no array and reads as holding no tokens.
		/// </summary>
		private KeyValuePair<TDiscriminator, CancellationToken>[] Tokens =>
			_tokens ?? Array.Empty<KeyValuePair<TDiscriminator, CancellationToken>>();

		/// <summary>
		/// Returns the key of the first cancelled entry, or default when none is cancelled; with
		/// int keys, a cancelled entry keyed 0 reads the same as no cancellation.
		/// </summary>
		public TDiscriminator IsCancellationRequested
		{
			get
			{
				foreach(var t in Tokens)
					if(t.Value.IsCancellationRequested)
						return t.Key;

				return default;
			}
		}

		/// <summary>
		/// Disposing the result removes the callback from every token at once.
		/// </summary>
		public IDisposable Register(Action<TDiscriminator> callback) =>
			new CompositeDisposable(Tokens.Select(t => (IDisposable)t.Value.Register(() => callback(t.Key))));

		/// <summary>
		/// A missing key yields a default pair, whose token never cancels.
		/// </summary>
		public CancellationToken this[TDiscriminator key] =>
			Tokens.FirstOrDefault(x => Equals(x.Key, key)).Value;

		public CancellationTokenBundle<TOther> Convert<TOther>(Func<TDiscriminator, TOther> keyConverter) =>
			new CancellationTokenBundle<TOther>(Tokens.Select(t => new KeyValuePair<TOther, CancellationToken>(keyConverter(t.Key), t.Value)).ToArray());

		public bool Equals(CancellationTokenBundle<TDiscriminator> other) =>
			_tokens == other._tokens;

		public override bool Equals(object obj) =>
			obj is CancellationTokenBundle<TDiscriminator> ? Equals((CancellationTokenBundle<TDiscriminator>)obj) : false;

		public override int GetHashCode() =>
			_tokens?.GetHashCode() ?? 0;

		public static bool operator ==(CancellationTokenBundle<TDiscriminator> a, CancellationTokenBundle<TDiscriminator> b) =>
			a.Equals(b);

		public static bool operator !=(CancellationTokenBundle<TDiscriminator> a, CancellationTokenBundle<TDiscriminator> b) =>
			!a.Equals(b);

		public static readonly CancellationTokenBundle<TDiscriminator> None = new CancellationTokenBundle<TDiscriminator>();
	}
}
