namespace AssemblyCSharp { }
