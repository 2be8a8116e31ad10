using System;
using CRUFL_PelriNex;
using Net.PelriNex;

// Does the hosts' part: a COM client and a Crystal Reports formula calling the two libraries.
if (args.Length < 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <message> [squareRect] [prefix]");
    return 1;
}
string message = args[0];
int squareRect = args.Length > 1 ? int.Parse(args[1]) : 0;
int prefix = args.Length > 2 ? int.Parse(args[2]) : 0;

// COM client: creates the library's class and calls it through its interface.
DataMatrixCOMLibraryInterface comLibrary = new DataMatrixCOMLibrary();
Console.WriteLine("COM library, Encode_DataMatrix:");
Console.Write(comLibrary.Encode_DataMatrix(message, squareRect, prefix));

// Report formula: Encode, then GetBlocks(1) .. GetBlocks(NumBlocks()) joined.
DataMatrixInterface reportLibrary = new ClassDataMatrix();
reportLibrary.Encode(message, squareRect, prefix);
int numBlocks = reportLibrary.NumBlocks();
string joined = "";
for (int block = 1; block <= numBlocks; block++)
    joined += reportLibrary.GetBlocks(block);
Console.WriteLine("Crystal Reports function library, " + numBlocks + " blocks joined:");
Console.Write(joined);
return 0;
