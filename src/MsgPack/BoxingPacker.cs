/*
 * Converts boxed values to MessagePack through MsgPackWriter and back through MsgPackReader. Pack
 * recurses over the object: null becomes nil and listed primitives are written by their exact
 * type. An IDictionary or an array of KeyValuePair becomes a map, any other array becomes an
 * array, and other types throw NotSupportedException. Unpack reads one value and recurses for each
 * element of arrays and maps, returning byte arrays for raw data, object arrays for arrays and
 * Dictionary<object, object> for maps. Declared lengths are checked against the bytes left in a
 * seekable stream before the loops run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;


namespace MsgPack
{
	/// <summary>
	///		Implments generic packer functionalities by boxing primitive values.
	/// </summary>
	public class BoxingPacker
	{
		/// <summary>
		/// Open generic KeyValuePair&lt;,&gt;, compared against array element types to recognise
		/// key/value arrays.
		/// </summary>
		private static Type KeyValuePairDefinitionType;

		[SuppressMessage( "Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "This reference objectis not inlineble at all." )]
		static BoxingPacker()
		{
			KeyValuePairDefinitionType = typeof( KeyValuePair<object, object> ).GetGenericTypeDefinition(); ;
		}

		public void Pack( Stream strm, [CanBeNull]object o )
		{
			var writer = new MsgPackWriter( strm );
			Pack( writer, o );
		}

		public byte[] Pack( [CanBeNull]object o )
		{
			byte[] packed;
			using( var buffer = new MemoryStream() )
			{
				this.Pack( buffer, o );
				packed = buffer.ToArray();
			}

			return packed;
		}

		private void Pack( MsgPackWriter writer, [CanBeNull]object o )
		{
			if( o == null )
			{
				writer.WriteNil();
				return;
			}

			var type = o.GetType();
			// Primitive types outside this list, such as char, reach the NotSupportedException
			// below; strings are not primitive, dictionaries or arrays, so they reach the throw at
			// the end.
			if( type.IsPrimitive )
			{
				if( type.Equals( typeof( int ) ) )
				{
					writer.Write( ( int )o );
				}
				else if( type.Equals( typeof( uint ) ) )
				{
					writer.Write( ( uint )o );
				}
				else if( type.Equals( typeof( float ) ) )
				{
					writer.Write( ( float )o );
				}
				else if( type.Equals( typeof( double ) ) )
				{
					writer.Write( ( double )o );
				}
				else if( type.Equals( typeof( long ) ) )
				{
					writer.Write( ( long )o );
				}
				else if( type.Equals( typeof( ulong ) ) )
				{
					writer.Write( ( ulong )o );
				}
				else if( type.Equals( typeof( bool ) ) )
				{
					writer.Write( ( bool )o );
				}
				else if( type.Equals( typeof( byte ) ) )
				{
					writer.Write( ( byte )o );
				}
				else if( type.Equals( typeof( sbyte ) ) )
				{
					writer.Write( ( sbyte )o );
				}
				else if( type.Equals( typeof( short ) ) )
				{
					writer.Write( ( short )o );
				}
				else if( type.Equals( typeof( ushort ) ) )
				{
					writer.Write( ( ushort )o );
				}
				else
				{
					throw new NotSupportedException();
				}

				return;
			}

			// Checked before the array case; entries are written in the dictionary's enumeration
			// order, key then value.
			var map = o as IDictionary;
			if( map != null )
			{
				writer.WriteMapHeader( map.Count );
				foreach( DictionaryEntry entry in map )
				{
					this.Pack( writer, entry.Key );
					this.Pack( writer, entry.Value );
				}

				return;
			}

			if( type.IsArray )
			{
				var array = ( Array )o;
				var boxType = type.GetElementType();

				// For example a KeyValuePair<string, int>[] is written as a map, its Key and Value
				// read by reflection from each boxed element.
				if( boxType.IsGenericType && boxType.GetGenericTypeDefinition().Equals( KeyValuePairDefinitionType ) )
				{
					var keyProperty = boxType.GetProperty( "Key" );
					var valueProperty = boxType.GetProperty( "Value" );

					writer.WriteMapHeader( array.Length );
					for( int i = 0; i < array.Length; i++ )
					{
						var entry = array.GetValue( i );
						this.Pack( writer, keyProperty.GetValue( entry, null ) );
						this.Pack( writer, valueProperty.GetValue( entry, null ) );
					}

					return;
				}

				writer.WriteArrayHeader( array.Length );
				for( int i = 0; i < array.Length; i++ )
				{
					this.Pack( writer, array.GetValue( i ) );
				}

				return;
			}

			throw new NotSupportedException();
		}

		public object Unpack( Stream strm )
		{
			var reader = new MsgPackReader( strm );

			// Passing the stream lets CheckRemaining compare declared lengths with the bytes
			// actually left.
			return this.Unpack( reader, strm );
		}

		public object Unpack( byte[] buf, int offset, int size )
		{
			using( var buffer = new MemoryStream( buf, offset, size ) )
			{
				// The MemoryStream over the slice is seekable, so length checks apply to it.
				return this.Unpack( buffer );
			}
		}

		public object Unpack( byte[] buf )
		{
			return this.Unpack( buf, 0, buf.Length );
		}

		private object Unpack( MsgPackReader reader )
		{
			return this.Unpack( reader, null );
		}

		private static void CheckRemaining( [CanBeNull]Stream strm, long count )
		{
			// Each element needs at least one byte, so a count above the remaining bytes cannot be
			// valid: with Length 10 and Position 4, a declared length of 8 exceeds 6 and fails; a
			// null or non-seekable stream only rejects negative counts.
			if( count < 0 || ( strm != null && strm.CanSeek && count > strm.Length - strm.Position ) )
			{
				throw new FormatException();
			}
		}

		private object Unpack( MsgPackReader reader, [CanBeNull]Stream strm )
		{
			if( !reader.Read() )
			{
				// Running out of input before a type prefix is a format error.
				throw new FormatException();
			}

			switch( reader.Type )
			{
				case TypePrefixes.Nil:
				{
					return null;
				}
				case TypePrefixes.False:
				{
					return false;
				}
				case TypePrefixes.True:
				{
					return true;
				}
				case TypePrefixes.Float:
				{
					return reader.ValueFloat;
				}
				case TypePrefixes.Double:
				{
					return reader.ValueDouble;
				}
				// Signed encodings up to 32 bits share ValueSigned and 64-bit ones use their own
				// accessor; unsigned ones split the same way.
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.PositiveFixNum:
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
				{
					return reader.ValueSigned;
				}
				case TypePrefixes.Int64:
				{
					return reader.ValueSigned64;
				}
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
				{
					return reader.ValueUnsigned;
				}
				case TypePrefixes.UInt64:
				{
					return reader.ValueUnsigned64;
				}
				case TypePrefixes.FixRaw:
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				{
					var rawLength = ( long )reader.Length;
					CheckRemaining( strm, rawLength );
					var raw = new byte[ rawLength ];
					reader.ReadValueRaw( raw, 0, raw.Length );
					return raw;
				}
				case TypePrefixes.FixArray:
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				{
					var arrayLength = ( long )reader.Length;
					CheckRemaining( strm, arrayLength );
					var array = new List<object>();
					for( long i = 0; i < arrayLength; i++ )
					{
						array.Add( Unpack( reader, strm ) );
					}

					return array.ToArray();
				}
				case TypePrefixes.FixMap:
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				{
					var length = ( long )reader.Length;
					// Each entry holds a key and a value, so at least twice the length in bytes
					// must remain.
					CheckRemaining( strm, length * 2 );
					var map = new Dictionary<object, object>();
					for( long i = 0; i < length; i++ )
					{
						var key = Unpack( reader, strm );
						var value = Unpack( reader, strm );
						// Dictionary.Add throws on a repeated key and on a nil key; raw keys are
						// byte arrays compared by reference, so two equal ones don't collide.
						map.Add( key, value );
					}

					return map;
				}
				default:
				{
					throw new FormatException();
				}
			}
		}
	}
}
