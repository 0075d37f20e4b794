namespace Core.io {
	using Core.Structure;


	/// <summary>
	/// Holds no state or members; the constructor does nothing.
	/// </summary>
	class ioDPF {
        public ioDPF() { }
	}
}
