namespace Dalrazo.B2B.BaseController
{
	/// <summary>
	/// Funcionalidad
	/// </summary>
	public static partial class Funcion
	{
		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg12">Tipo del duodécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg13">Tipo del decimotercero parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg14">Tipo del decimocuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <param name="p_arg12">Duodécimo parámetro de la llamada.</param>
		/// <param name="p_arg13">Decimotercero parámetro de la llamada.</param>
		/// <param name="p_arg14">Decimocuarto parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg12">Tipo del duodécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg13">Tipo del decimotercero parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg14">Tipo del decimocuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg15">Tipo del decimoquinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <param name="p_arg12">Duodécimo parámetro de la llamada.</param>
		/// <param name="p_arg13">Decimotercero parámetro de la llamada.</param>
		/// <param name="p_arg14">Decimocuarto parámetro de la llamada.</param>
		/// <param name="p_arg15">Decimoquinto parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TArg15,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15);
	}
}
