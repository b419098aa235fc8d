using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of a class of named constants wrapping values (ManageShopIDs): each constant keeps its name and value, equals
/// another constant or a plain value of the same value, and the class lists its constants by enumerating any one.
/// </summary>
public abstract class TypeSafeEnumBase<T> : IEnumerable<TypeSafeEnumBase<T>> {
	private readonly string name_;	//!< 名前
	private readonly T value_;		//!< 値

	protected TypeSafeEnumBase(string name, T value) {
		name_ = name;
		value_ = value;
	}

	public T Value {
		get { return value_; }
	}

	/// <summary>
	/// Every constant of the class.
	/// </summary>
	public abstract IEnumerator<TypeSafeEnumBase<T>> GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	public override bool Equals(object obj) {
		var other = obj as TypeSafeEnumBase<T>;
		if (other != null) {
			return EqualityComparer<T>.Default.Equals(value_, other.value_);
		}
		return obj is T && EqualityComparer<T>.Default.Equals(value_, (T)obj);
	}

	public override int GetHashCode() {
		return EqualityComparer<T>.Default.GetHashCode(value_);
	}

	public override string ToString() {
		return name_;
	}
}
