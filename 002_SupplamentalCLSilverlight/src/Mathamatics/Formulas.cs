using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight;
using SupplamentalCL.Silverlight.Practices;

namespace SupplamentalCL.Silverlight.Mathamatics{
	/// <summary>
	/// A mathematical formula encapsulation that defines a formula as a set of operations outcomes (using intermediate values as passthroughs) and provides X/Y retrieval methods. Can be inserted raw into completely new formula as a part.
	/// </summary>
	public class Formula : BindableBase {
		/// <summary>
		/// Operations that make up this formula.
		/// </summary>
		public List<Operation> Operations {
			get { return _operations; }
			private set {
				_operations = value;
				RaisePropertyChanged("Operations");
			}
		}
		/// <summary>
		/// Whether this formula can be reversed or not.
		/// </summary>
		public bool IsReversible {
			get {
				// A formula with no operations counts as reversible.
				return !_operations.Any(i => !i.IsReversable);
			}
		}
		/// <summary>
		/// Retreives the X value of the formula for a given Y.
		/// </summary>
		/// <param name="a_dY">Y to pass as input to the reversed formula.</param>
		/// <returns>X value from the formula at the given Y.</returns>
		public double GetX(double a_dY) {
			if(!IsReversible) return double.NaN;
			double value = a_dY;
			// Reversal applies each operation's inverse in the opposite order. For example, y =
			// (x+1)*2 is undone as x = y/2 - 1.
			foreach(var operation in this.Operations.AsEnumerable().Reverse())
				value = operation.GetX(value);
			return value;
		}
		/// <summary>
		/// Retreives the Y value of the formula for a given X.
		/// </summary>
		/// <param name="a_dX">X to pass as input to the formula.</param>
		/// <returns>Y value from the formula at the given X.</returns>
		public double GetY(double a_dX) {
			double value = a_dX;
			foreach(var operation in Operations)
				value = operation.GetY(value);
			return value;
		}

		private List<Operation> _operations = new List<Operation>();
	}

	/// <summary>
	/// An atomic operation that defines an X&amp;Y retrieval method pair that can be strung together in segments to form a Formula. Used for complex compositions of 1-Dimensional properties.
	/// </summary>
	public abstract class Operation {
		/// <summary>
		/// Whether or not this operation is reversable.
		/// </summary>
		public abstract bool IsReversable { get; }

		/// <summary>
		/// Retreives the X value of the operation for a given Y.
		/// </summary>
		/// <param name="a_dY">Y to pass as input to the reversed operation.</param>
		/// <returns>X value from the operation at the given Y.</returns>
		public abstract double GetX(double a_dY);
		/// <summary>
		/// Retreives the Y value of the operation for a given X.
		/// </summary>
		/// <param name="a_dX">X to pass as input to the operation.</param>
		/// <returns>Y value from the operation at the given X.</returns>
		public abstract double GetY(double a_dX);
	}

	/// <summary>
	/// An operation encapsulation that defines functions X and Y as delegates that determine relationship.
	/// </summary>
	public class DelegateOperation : Operation {
		/// <summary>
		/// Creates a delegate operation that's not reversable.
		/// </summary>
		/// <param name="a_getY">Function that gets Y from X.</param>
		public DelegateOperation(System.Func<double,double> a_getY) {
			// A null function becomes the identity. _getX stays null, so IsReversable reports
			// false.
			_getY = a_getY ?? new System.Func<double, double>(x => x);
		}
		/// <summary>
		/// Creates a delegate operation that can be reversable.
		/// </summary>
		/// <param name="a_getY">Function that gets Y from X.</param>
		/// <param name="a_getX">Function that gets X from Y.</param>
		public DelegateOperation(System.Func<double,double> a_getY,System.Func<double,double> a_getX) {
			_getY = a_getY ?? new System.Func<double, double>(x => x);
			_getX = a_getX;
		}

		public override bool IsReversable {
			// A missing inverse leaves _getX null; GetX then gives NaN.
			get { return _getX != null; }
		}

		public override double GetX(double a_dY) {
			return _getX == null ? double.NaN : _getX(a_dY);
		}

		public override double GetY(double a_dX) {
			return _getY(a_dX);
		}

		private System.Func<double,double> _getY = new System.Func<double,double>(x => x);
		private System.Func<double,double> _getX = null;
	}
}
