/*
 * Parses JSON into a LitJson JsonData tree, then readValue walks it recursively against the target
 * type. Arrays become C# arrays or any type with a one-parameter Add. Objects become dictionaries,
 * whose string keys are converted with toValue, or instances whose public fields and writable
 * properties are set by name. Scalars are converted with toValue.
 */
using System;
using System.Collections;
using System.Reflection;
using LitJson;

/// レスポンスのJSONを型に読み込む。
/// JsonMapper は数値を鍵にした連想配列(装備リスト・フラグ等)や値型へのnullを読めないので、型を見て読む
public static class NetJsonMapper
{
	public static T ToObject<T>( string dataText )
	{
		return (T)readValue( JsonMapper.ToObject( dataText ), typeof(T) );
	}

	private static object readValue( JsonData json, Type type )
	{
		if( json == null )
		{
			// JSON null gives the default of a value type, such as 0 for an int field, and null
			// for a reference type or a Nullable.
			return type.IsValueType ? Activator.CreateInstance( type ) : null;
		}
		if( json.IsArray )
		{
			if( type.IsArray )
			{
				Array array = Array.CreateInstance( type.GetElementType(), json.Count );
				for( int i = 0; i < json.Count; i++ )
				{
					array.SetValue( readValue( json[i], type.GetElementType() ), i );
				}
				return array;
			}
			// The list type needs a parameterless constructor; each element is read as the type of
			// Add's parameter.
			object list = Activator.CreateInstance( type );
			MethodInfo add = findAdd( type, 1 );
			for( int i = 0; i < json.Count; i++ )
			{
				add.Invoke( list, new object[]{ readValue( json[i], add.GetParameters()[0].ParameterType ) } );
			}
			return list;
		}
		if( json.IsObject )
		{
			object obj = Activator.CreateInstance( type );
			// Dictionary<,> also implements the non-generic IDictionary, so it takes this path.
			MethodInfo add = typeof(IDictionary).IsAssignableFrom( type ) ? findAdd( type, 2 ) : null;
			foreach( string key in json.Keys )
			{
				if( add != null )
				{
					ParameterInfo[] param = add.GetParameters();
					// For example, {"12":5} read into Dictionary<int,int> converts the key "12" to
					// 12 and adds 5.
					add.Invoke( obj, new object[]{ toValue( key, param[0].ParameterType ), readValue( json[key], param[1].ParameterType ) } );
					continue;
				}
				// Names match case-sensitively, and fields win over properties. Keys with no
				// matching member are skipped.
				FieldInfo field = type.GetField( key, BindingFlags.Public | BindingFlags.Instance );
				if( field != null )
				{
					field.SetValue( obj, readValue( json[key], field.FieldType ) );
					continue;
				}
				PropertyInfo prop = type.GetProperty( key, BindingFlags.Public | BindingFlags.Instance );
				if( prop != null && prop.CanWrite )
				{
					prop.SetValue( obj, readValue( json[key], prop.PropertyType ), null );
				}
			}
			return obj;
		}
		object value;
		if( json.IsString )			value = (string)json;
		else if( json.IsBoolean )	value = (bool)json;
		else if( json.IsDouble )	value = (double)json;
		else if( json.IsLong )		value = (long)json;
		else						value = (int)json;
		// A whole number that fits an int arrives as int, and toValue then widens it; for example,
		// 7 becomes 7L for a long field.
		return toValue( value, type );
	}

	private static MethodInfo findAdd( Type type, int paramNum )
	{
		foreach( MethodInfo method in type.GetMethods() )
		{
			// A typed Add is preferred over an Add(object) overload, so elements are converted to
			// the typed parameter.
			if( method.Name == "Add" && method.GetParameters().Length == paramNum && method.GetParameters()[0].ParameterType != typeof(object) )
			{
				return method;
			}
		}
		return type.GetMethod( "Add" );
	}

	private static object toValue( object value, Type type )
	{
		Type inner = Nullable.GetUnderlyingType( type );
		if( inner != null ) type = inner;
		// A Nullable target is unwrapped, so int? is converted like int. Enums are built from the
		// Int64 value.
		if( type == typeof(object) || type.IsInstanceOfType( value ) ) return value;
		if( type.IsEnum ) return Enum.ToObject( type, Convert.ToInt64( value, System.Globalization.CultureInfo.InvariantCulture ) );
		// The invariant culture makes number and string conversions independent of the device's
		// locale.
		return Convert.ChangeType( value, type, System.Globalization.CultureInfo.InvariantCulture );
	}
}
