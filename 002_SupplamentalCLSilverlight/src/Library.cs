using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SupplamentalCL.Silverlight.Extensions;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SupplamentalCL.Silverlight {
	public static class Library {
		public static void Swap<TItem>(ref TItem a_item1, ref TItem a_item2) {
			var temp = a_item2;
			a_item2 = a_item1;
			a_item1 = temp;
		}
		public static Regex WildCardToRegex(string a_strWildCardText) {
			// Escaping first makes every regex metacharacter literal, so only the escaped forms of
			// * and ? are turned back into wildcards. The pattern is anchored at both ends, so "a?"
			// matches "ab" but not "abc".
			a_strWildCardText = "^" + Regex.Escape(a_strWildCardText) + "$";
			a_strWildCardText = a_strWildCardText.Replace("\\*",".*");
			a_strWildCardText = a_strWildCardText.Replace("\\?",".");
			return new Regex(a_strWildCardText);
		}
		public static IEnumerable<TEnum> GetValues<TEnum>() {
			return GetValues(typeof(TEnum)).Cast<TEnum>();
		}
		public static object[] GetValues(Type a_enumType) {
			if(!a_enumType.IsEnum) throw new System.ArgumentException("Type '" + a_enumType.Name + "' is not an enum!");
			var values = new List<object>();
			// Only literal (const) fields are enum members. The instance field that stores an
			// enum's value is not literal and is left out.
			foreach(var field in a_enumType.GetFields().Where(i => i.IsLiteral)) {
				var value = field.GetValue(a_enumType);
				values.Add(value);
			}
			return values.ToArray();
		}
		/// <summary>
		/// Converts a string into an enumerator.
		/// </summary>
		/// <typeparam name="EnumType">Enumerator to differntiate.</typeparam>
		/// <param name="a_strString">String that describes the enumerator.</param>
		/// <param name="a_default">Value to return if the string cannot be converted.</param>
		/// <param name="a_bIgnoreCase">If true, case is ignored.</param>
		/// <returns>An enumerator.</returns>
		public static EnumType ParseEnum<EnumType>(string a_strString, EnumType a_default, bool a_bIgnoreCase) where EnumType : struct {
			// The struct constraint alone still admits int or DateTime, so the enum check has to
			// happen at run time.
			if(!typeof(EnumType).IsEnum) throw new ArgumentException("EnumType must be the type of an enumerator!");
			EnumType result;
			if (Enum.TryParse(a_strString, a_bIgnoreCase, out result))
				return result;
			else return a_default;
		}
		/// <summary>
		/// Converts a string into an enumerator.
		/// </summary>
		/// <typeparam name="EnumType">Enumerator to differntiate.</typeparam>
		/// <param name="a_strString">String that describes the enumerator.</param>
		/// <param name="a_default">Value to return if the string cannot be converted.</param>
		/// <returns>An enumerator.</returns>
		public static EnumType ParseEnum<EnumType>(string a_strString, EnumType a_default) where EnumType : struct {
			if(!typeof(EnumType).IsEnum) throw new ArgumentException("EnumType must be the type of an enumerator!");
			return ParseEnum<EnumType>(a_strString, a_default, false);
		}
		public static DefaultType DefaultIfNull<DefaultType>(object a_value) {
			return DefaultIfNull<DefaultType>(a_value,default(DefaultType));
		}
		public static DefaultType DefaultIfNull<DefaultType>(object a_value,DefaultType a_default) {
			if(a_value == null) return a_default;
			else {
				try {
					return (DefaultType)a_value;
				}
				catch(InvalidCastException) {
					return a_default;
				}
			}
		}
		public static string DefaultIfNull(object a_value,string a_strDefault) {
			if(a_value == null) return a_strDefault;
			else return a_value.ToString();
		}
		public static int ParseInt32(string a_strString) { return ParseInt32(a_strString,0); }
		public static int ParseInt32(string a_strString,int a_nDefault) {
			int result;
			if(!int.TryParse(a_strString,out result)) return a_nDefault;
			else return result;
		}
		/// <summary>
		/// Takes a string that describes a grid length and converts it.
		/// </summary>
		public static GridLength ParseGridLength(string a_strGridLength,GridLength a_default) {
			// EqualsNoCase is an extension whose behaviour on null is not shown here. The regex
			// and double parsing that follow are only reached for non-"Auto" text.
			if(a_strGridLength.EqualsNoCase("Auto")) {
				return GridLength.Auto;
			}
			else{
				GroupCollection groups;
				//check for "star" pattern
				if(RegexLibrary.Matches(a_strGridLength,@"(?<value>\d*\.?\d*)\*",out groups)) {
					var value = groups["value"].Value.ToDouble(1.0);
					return new GridLength(value,GridUnitType.Star);
				}
				else {
					double result;
					//check for "size" pattern
					if(double.TryParse(a_strGridLength,out result)) {
						return new GridLength(result,GridUnitType.Pixel);
					}
				}
				return a_default;
			}
		}
		public static GridLength ParseGridLength(string a_strGridLength) {
			return ParseGridLength(a_strGridLength,new GridLength(1.0,GridUnitType.Star));
		}
		public static Size ResizeToFit(Size a_sizItem,Size a_sizBounds) {
			// a and b are the scale factors per axis, and the smaller one is used so the result
			// fits inside the bounds and keeps the aspect ratio. For example, item 200x100 in
			// bounds 100x100 gives a=0.5 and b=1, so the result is 100x50. A zero item dimension
			// divides to infinity.
			double a = a_sizBounds.Width / a_sizItem.Width;
			double b = a_sizBounds.Height / a_sizItem.Height;
			return a < b ? new Size(a_sizItem.Width * a,a_sizItem.Height * a) : new Size(a_sizItem.Width * b,a_sizItem.Height * b);
		}
		/// <summary>
		/// Copies from the input's current position until Read returns 0. Neither stream is
		/// flushed, rewound or closed here.
		/// </summary>
		public static bool PipeStream(Stream a_input,Stream a_output) {
			if(!a_input.CanRead) return false;
			else if(!a_output.CanWrite) return false;

			var buffer = new byte[32768];
			while(true) {
				var read = a_input.Read(buffer,0,buffer.Length);
				if(read <= 0)
					return true;
				a_output.Write(buffer,0,read);
			}
		}
		public static bool PipeStream(Stream a_input,string a_strFileName) {
			// The file is deleted first because FileMode.CreateNew throws if the file already
			// exists. The file stream is closed even if PipeStream throws.
			File.Delete(a_strFileName);
			using(var fileStream = new FileStream(a_strFileName,FileMode.CreateNew,FileAccess.Write,FileShare.None)) {
				var result = PipeStream(a_input,fileStream);
				fileStream.Close();
				return result;
			}
		}
		public static string EncodeUri(string a_strUriText) {
			// Only spaces are encoded. Every other reserved character passes through unchanged.
			return a_strUriText.Replace(" ","%20");
		}

		/// <summary>
		/// Retrieves the stack trace at a skip point.
		/// </summary>
		/// <param name="a_nFramesBack">Indicies back to look in frames.</param>
		public static string GetStackTrace(int a_nFramesBack) {
			// This overload skips 3 frames after the first, that is, frames 1 to 3 below this
			// method.
			return GetStackTrace(a_nFramesBack,"\t{0} Line:{2}; {1}", 3);
		}
		/// <summary>
		/// Retrieves the stack trace at a skip point.
		/// </summary>
		/// <param name="a_nFramesBack">Indicies back to look in frames.</param>
		public static string GetStackTrace(int a_nFramesBack, int a_nRelativeSkip) {
			return GetStackTrace(a_nFramesBack,"\t{0} Line:{2}; {1}",a_nRelativeSkip);
		}
		/// <summary>
		/// Retrieves the stack trace at a skip point.
		/// </summary>
		/// <param name="a_nFramesBack">Indicies back to look in frames.</param>
		/// <param name="a_strFormatString">A format string that modifies the returned string.</param>
		/// <returns>A string that represents the stack trace.</returns>
		public static string GetStackTrace(int a_nFramesBack,string a_strFormatString) {
			var trace = new StackTrace();
			var traceStrings =
				from frame in trace.GetFrames()
				select string.Format(a_strFormatString,frame.GetMethod().ReflectedType.Name,frame.GetMethod().ToString(),frame.GetFileLineNumber(),frame.GetFileColumnNumber());
			// Skip(1) drops this method's own frame. Take limits the output to a_nFramesBack
			// frames.
			return string.Join("\n",traceStrings.Skip(1).Take(a_nFramesBack).ToArray());
		}
		/// <summary>
		/// Retrieves the stack trace at a skip point.
		/// </summary>
		/// <param name="a_nFramesBack">Indicies back to look in frames.</param>
		/// <param name="a_strFormatString">A format string that modifies the returned string.</param>
		/// <param name="a_nRelativeSkip">The number of frames to skip relative to this method.</param>
		/// <returns>A string that represents the stack trace.</returns>
		public static string GetStackTrace(int a_nFramesBack,string a_strFormatString,int a_nRelativeSkip) {
			var trace = new StackTrace();
			var traceStrings =
				from frame in trace.GetFrames()
				select string.Format(a_strFormatString,frame.GetMethod().ReflectedType.Name,frame.GetMethod().ToString(),frame.GetFileLineNumber(),frame.GetFileColumnNumber());
			// Skip(a_nRelativeSkip + 1) drops this method plus a_nRelativeSkip callers. With a
			// relative skip of 2 from WriteStackTrace, the output starts at the method that called
			// WriteStackTrace.
			return string.Join("\n",traceStrings.Skip(a_nRelativeSkip + 1).Take(a_nFramesBack).ToArray());
		}
		public static string GetCallingMethodName(this object a_this) {
			var trace = new StackTrace();
			// Frame 0 is this method and frame 1 is its caller, so frame 2 is the caller's caller.
			// Inlining by the JIT can shift these indices.
			var frame = trace.GetFrame(2);
			if(frame == null) return "Undefined";
			return frame.GetMethod().ReflectedType.Name + "." + frame.GetMethod().Name;
		}
		public static string GetCurrentMethodName(this object a_this) {
			var trace = new StackTrace();
			var frame = trace.GetFrame(1);
			if(frame == null) return "Undefined";
			return frame.GetMethod().ReflectedType.Name + "." + frame.GetMethod().Name;
		}
		public static void WriteStackTrace(int a_nFramesBack) {
			// The trace is built only while a debugger is attached, so release runs avoid the cost
			// of stack walking.
			if(!Debugger.IsAttached) return;
			Debug.WriteLine(GetStackTrace(a_nFramesBack,2) + "\n");
		}
		public static void WriteStackTrace(int a_nFramesBack, string a_strFormatString) {
			if(!Debugger.IsAttached) return;
			Debug.WriteLine(GetStackTrace(a_nFramesBack,a_strFormatString,1) + "\n");
		}
	}

}
