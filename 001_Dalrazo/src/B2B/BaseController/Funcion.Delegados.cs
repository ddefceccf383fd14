/*
 * Declares generic delegate types that all share the name _Func inside the static class Funcion,
 * where C# tells them apart only by how many type parameters they take. Each one accepts that many
 * arguments, each of its own type, and returns a value of TResultado. The shown arities are 5, 6,
 * 7, 8 and 58 through 65. Callers choose a delegate by writing every type argument, because a
 * generic type name cannot have its type arguments inferred.
 */
namespace Dalrazo.B2B.BaseController
{
    /// <summary>
    /// Contiene los delegados que me permiten crear funciones y definirlas en un solo paso
    /// </summary>
    public static partial class Funcion
    {
        /// <summary>
        /// Delegate with 58 arguments. It goes far beyond the 16-argument limit of System.Func, so
        /// only types like these can hold a method of this size. The written order does not matter:
        /// 58 type arguments plus TResultado pick this type whatever its position in the class.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58);

        /// <summary>
        /// Five-argument form, for example _Func&lt;int, int, int, int, int, long&gt; for five ints
        /// that return a long. Although its shape matches System.Func with five inputs, it is a
        /// separate delegate type. An instance of one cannot be assigned to the other without
        /// wrapping it.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5);

        /// <summary>
        /// Delegate with 59 arguments, one more than the previous large form. It follows the same
        /// pattern: the parameter p_argN has type TArgN, and the return type is always the last
        /// type argument.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59);

        /// <summary>
        /// Delegate with 60 arguments. The parameter names p_arg1 to p_arg60 are the names that
        /// named-argument calls through Invoke must use.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60);

        /// <summary>
        /// Delegate with 61 arguments. Adding a new arity means declaring one more _Func with a
        /// matching count of type parameters and parameters. A second declaration with a count
        /// already used here would not compile.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61);

        /// <summary>
        /// Delegate with 62 arguments. TResultado stays last among the type arguments, so a method
        /// returning void cannot be stored in any of these types.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61, TArg62 p_arg62);

        /// <summary>
        /// Delegate with 63 arguments. Like the others, it has no variance annotations, so a _Func
        /// over string arguments cannot be assigned to a _Func over object arguments.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61, TArg62 p_arg62, TArg63 p_arg63);

        /// <summary>
        /// Delegate with 64 arguments. A lambda used with it needs exactly 64 parameters whose
        /// types match TArg1 to TArg64.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, TArg64, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61, TArg62 p_arg62, TArg63 p_arg63, TArg64 p_arg64);

        /// <summary>
        /// Delegate with 65 arguments, the largest arity shown. A method that needs more arguments
        /// has no matching _Func here.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, TArg64, TArg65, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61, TArg62 p_arg62, TArg63 p_arg63, TArg64 p_arg64, TArg65 p_arg65);

        /// <summary>
        /// Six-argument form. It is a separate type from the five-argument _Func, and the type
        /// parameter count alone chooses between them.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6);

        /// <summary>
        /// Seven-argument form. Its signature matches System.Func with seven inputs, but the two
        /// delegate types are still not interchangeable.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7);

        /// <summary>
        /// Eight-argument form, the largest of the small arities. Counts from 9 to 57 have no _Func
        /// declaration among these types.
        /// </summary>
        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8);
    }
}
