/*
 * Parses PDF objects from the tokens of a shared lexer, building COS arrays, dictionaries, names,
 * numbers, strings, booleans, nulls and references. The code treats ReadToken's result as the byte
 * count of a token written to the start of the caller's buffer, with a negative count meaning no
 * token. ParseArray and ParseDictionaryEntries call each other for nesting. Any bad token makes
 * the whole call return null rather than a partial object. ParseIndirectObject reads an "n g obj"
 * header and its value, then reads stream bytes directly from the underlying stream, so token
 * reads and raw reads share one position.
 */
namespace Mivoza.Pdf.Pcl
{
internal class CosObjectParser
{
private Mivoza.Pdf.Core.PdfStream stream;
/// <summary>
/// Built over the same stream as the stream field, so lexer reads and the raw reads in
/// ParseIndirectObject and ReadStreamData advance one shared position.
/// </summary>
private ContentStreamLexer lexer;
/// <summary>
/// Decrypts string and stream data using the object number and generation of the enclosing indirect
/// object.
/// </summary>
private Mivoza.Pdf.Core.Security.PdfSecurityHandler securityHandler;

internal CosObjectParser(Mivoza.Pdf.Core.PdfStream stream)
{
this.stream = stream;
lexer = new ContentStreamLexer(stream);
// The handler starts as a PdfNoSecurityHandler and can be replaced through SecurityHandler.
securityHandler = new PdfNoSecurityHandler();
}

internal Mivoza.Pdf.Core.PdfStream Stream
{
get
{
return stream;
}
}

internal ContentStreamLexer Lexer
{
get
{
return lexer;
}
}

/// <summary>
/// Strings and streams are decrypted with whichever handler is set when they are parsed, so a new
/// handler must be set before parsing the objects that need it.
/// </summary>
internal Mivoza.Pdf.Core.Security.PdfSecurityHandler SecurityHandler
{
get
{
return securityHandler;
}
set
{
securityHandler = value;
}
}

/// <summary>
/// Expects the opening array token to be consumed already and reads up to the matching end token.
/// It returns null on end of input, on a token that cannot appear inside an array, or on a failed
/// nested parse.
/// </summary>
internal Mivoza.Pdf.Core.Cos.PdfCosArray ParseArray(byte[] buffer, long objectNumber, int generation)
{
int firstNumber = 0;
int secondNumber = 0;
// Holds up to two integers (firstNumber, secondNumber) back, because an "a b R" sequence must
// become one reference rather than two numbers.
int pendingNumbers = 0;
ContentTokenType tokenType;
int symbol;
Mivoza.Pdf.Core.Cos.PdfCosArray pdfCosArray = new Mivoza.Pdf.Core.Cos.PdfCosArray();
while (true)
{
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
{
return null;
}
switch (tokenType)
{
case ContentTokenType.Integer:
case ContentTokenType.Reference:
break;
default:
// Any token other than an integer or a reference first flushes the held integers as plain numbers,
// in their original order.
if (pendingNumbers > 0)
{
pdfCosArray.Add(new Mivoza.Pdf.Core.Cos.PdfCosNumber((double)firstNumber));
}
if (pendingNumbers > 1)
{
pdfCosArray.Add(new Mivoza.Pdf.Core.Cos.PdfCosNumber((double)secondNumber));
}
pendingNumbers = 0;
break;
}
// A third integer proves the oldest one is not part of a reference. For [1 2 3], 1 is emitted
// here, 2 moves to firstNumber, and 3 then fills secondNumber; the closing token flushes 2 and 3.
if (tokenType == ContentTokenType.Integer && pendingNumbers == 2)
{
pdfCosArray.Add(new Mivoza.Pdf.Core.Cos.PdfCosNumber((double)firstNumber));
firstNumber = secondNumber;
--pendingNumbers;
}
switch (tokenType)
{
case ContentTokenType.Trailer:
case ContentTokenType.Obj:
case ContentTokenType.EndObj:
case ContentTokenType.DictionaryEnd:
case ContentTokenType.ProcedureStart:
case ContentTokenType.ProcedureEnd:
return null;
case ContentTokenType.ArrayEnd:
// IsModified is set to false only on the array returned here, after a successful parse.
pdfCosArray.IsModified = false;
return pdfCosArray;
case ContentTokenType.Integer:
if (pendingNumbers == 0)
{
// The cast to int truncates the parsed value, so a held value is always whole.
firstNumber = (int)PdfValueConverter.ParseNumber(buffer, 0, symbol);
}
if (pendingNumbers == 1)
{
secondNumber = (int)PdfValueConverter.ParseNumber(buffer, 0, symbol);
}
++pendingNumbers;
continue;
case ContentTokenType.Reference:
// A reference with fewer than two held integers is malformed, and the whole array is rejected.
if (pendingNumbers != 2)
{
return null;
}
pdfCosArray.Add(new PdfCosReference(firstNumber, secondNumber));
pendingNumbers = 0;
continue;
case ContentTokenType.ArrayStart:
// Nested containers are parsed with the same object number and generation, so their strings
// decrypt with the enclosing object's key.
Mivoza.Pdf.Core.Cos.PdfCosArray pdfCosArray1 = this.ParseArray(buffer, objectNumber, generation);
if (pdfCosArray1 == null)
{
return null;
}
pdfCosArray.Add(pdfCosArray1);
continue;
case ContentTokenType.DictionaryStart:
Mivoza.Pdf.Core.Cos.PdfCosDictionary pdfCosDictionary = this.ParseDictionary(buffer, objectNumber, generation);
if (pdfCosDictionary == null)
{
return null;
}
pdfCosArray.Add(pdfCosDictionary);
continue;
case ContentTokenType.Name:
// The lexer returns a name without its leading slash, so the slash is added back before looking up
// the shared name instance.
pdfCosArray.Add(Mivoza.Pdf.Core.PdfNames.GetMatchingName("/" + PdfWinAnsiEncoding.Instance.Decode(buffer, 0, symbol)));
continue;
case ContentTokenType.Real:
pdfCosArray.Add(new Mivoza.Pdf.Core.Cos.PdfCosNumber(PdfValueConverter.ParseNumber(buffer, 0, symbol)));
continue;
case ContentTokenType.String:
byte[] data = new byte[symbol];
System.Array.Copy(buffer, data, symbol);
// The string is copied out of the buffer before decryption because the buffer is overwritten by
// the next token. A null result becomes an empty byte array.
data = securityHandler.Decrypt(data, (int)objectNumber, generation);
if (data == null)
{
data = new byte[0];
}
Mivoza.Pdf.Core.Cos.PdfCosString pdfCosString = new Mivoza.Pdf.Core.Cos.PdfCosString(PdfValueConverter.BytesToText(data, 0, data.Length));
pdfCosString.BinaryValue = data;
pdfCosArray.Add(pdfCosString);
continue;
case ContentTokenType.True:
pdfCosArray.Add(new Mivoza.Pdf.Core.Cos.PdfCosBoolean(true));
continue;
case ContentTokenType.False:
pdfCosArray.Add(new Mivoza.Pdf.Core.Cos.PdfCosBoolean(false));
continue;
case ContentTokenType.Null:
break;
// Any other token type, such as an operator, invalidates the array.
default:
return null;
}
// Only the Null case reaches this line; every other case either continues or returns.
pdfCosArray.Add(Mivoza.Pdf.Core.Cos.PdfCosNull.Instance);
}
}

internal Mivoza.Pdf.Core.Cos.PdfCosDictionary ParseDictionary(byte[] buffer, long objectNumber, int generation)
{
System.Collections.Generic.Dictionary<Mivoza.Pdf.Core.Cos.PdfCosName, Mivoza.Pdf.Core.Cos.PdfCosObject> dictionary = this.ParseDictionaryEntries(buffer, objectNumber, generation);
if (dictionary == null)
{
return null;
}
return new Mivoza.Pdf.Core.Cos.PdfCosDictionary(dictionary);
}

/// <summary>
/// Reads name/value pairs until the dictionary end token or a specific two-byte operator token. It
/// returns the raw map so callers can wrap it as a plain dictionary or as a container.
/// </summary>
internal System.Collections.Generic.Dictionary<Mivoza.Pdf.Core.Cos.PdfCosName, Mivoza.Pdf.Core.Cos.PdfCosObject> ParseDictionaryEntries(byte[] buffer, long objectNumber, int generation)
{
ContentTokenType tokenType;
string key = null;
Mivoza.Pdf.Core.Cos.PdfCosObject item;
int symbol;
long firstNumber;
long secondNumber;
bool reparse = true;
System.Collections.Generic.Dictionary<Mivoza.Pdf.Core.Cos.PdfCosName, Mivoza.Pdf.Core.Cos.PdfCosObject> dictionary = new System.Collections.Generic.Dictionary<Mivoza.Pdf.Core.Cos.PdfCosName, Mivoza.Pdf.Core.Cos.PdfCosObject>();
while (true)
{
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
{
return null;
}
reparse = true;
// The inner loop runs again without reading a new token when an integer value's lookahead token
// already belongs to the next key or to the end.
while (reparse)
{
reparse = false;
if (tokenType == ContentTokenType.DictionaryEnd)
{
return dictionary;
}
// Ending on this operator lets the parser read a dictionary that is closed by an operator instead
// of the dictionary end token.
if (tokenType == ContentTokenType.Operator && symbol == 2 && buffer[0] == 73 && buffer[1] == 68)
{
return dictionary;
}
if (tokenType != ContentTokenType.Name)
{
return null;
}
key = PdfWinAnsiEncoding.Instance.Decode(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
{
return null;
}
switch (tokenType)
{
case ContentTokenType.ArrayStart:
item = this.ParseArray(buffer, objectNumber, generation);
if (item == null)
{
return null;
}
break;
case ContentTokenType.DictionaryStart:
item = this.ParseDictionary(buffer, objectNumber, generation);
if (item == null)
{
return null;
}
break;
case ContentTokenType.Name:
item = Mivoza.Pdf.Core.PdfNames.GetMatchingName("/" + PdfWinAnsiEncoding.Instance.Decode(buffer, 0, symbol));
break;
case ContentTokenType.Real:
item = new Mivoza.Pdf.Core.Cos.PdfCosNumber(PdfValueConverter.ParseNumber(buffer, 0, symbol));
break;
case ContentTokenType.String:
byte[] data = new byte[symbol];
System.Array.Copy(buffer, data, symbol);
data = securityHandler.Decrypt(data, (int)objectNumber, generation);
if (data != null)
{
Mivoza.Pdf.Core.Cos.PdfCosString pdfCosString = new Mivoza.Pdf.Core.Cos.PdfCosString(PdfValueConverter.BytesToText(data, 0, data.Length));
pdfCosString.BinaryValue = data;
item = pdfCosString;
}
else
{
// A failed decryption stores an empty string here, whereas ParseArray stores a string built from
// zero bytes.
item = new Mivoza.Pdf.Core.Cos.PdfCosString();
}
break;
case ContentTokenType.True:
item = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(true);
break;
case ContentTokenType.False:
item = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(false);
break;
case ContentTokenType.Null:
item = Mivoza.Pdf.Core.Cos.PdfCosNull.Instance;
break;
case ContentTokenType.Integer:
// An integer can be a plain value or the start of "a b R", so one or two tokens of lookahead
// decide which.
firstNumber = (long)PdfValueConverter.ParseNumber(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
{
return null;
}
if (tokenType == ContentTokenType.DictionaryEnd || tokenType == ContentTokenType.Name || (tokenType == ContentTokenType.Operator && symbol == 2 && buffer[0] == 73 && buffer[1] == 68))
{
Mivoza.Pdf.Core.Cos.PdfCosName numberName = Mivoza.Pdf.Core.PdfNames.GetMatchingName("/" + key);
dictionary[numberName] = new Mivoza.Pdf.Core.Cos.PdfCosNumber((double)firstNumber);
// The lookahead token is processed as the next key or end by the reparse loop. For "/W 5 /H 7", 5
// is stored and /H is read as a key without a new read.
reparse = true;
continue;
}
if (tokenType == ContentTokenType.Integer)
{
secondNumber = (long)PdfValueConverter.ParseNumber(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
{
return null;
}
if (tokenType == ContentTokenType.Reference)
{
item = new PdfCosReference((int)firstNumber, (int)secondNumber);
break;
}
}
// Two integers followed by anything other than a reference token, or an integer followed by an
// unexpected token, reject the dictionary.
return null;
default:
return null;
}
// A value whose key is empty is discarded. A repeated key keeps the last value, because the
// indexer overwrites it.
if (key != null && key.Length > 0)
{
Mivoza.Pdf.Core.Cos.PdfCosName matchingName = Mivoza.Pdf.Core.PdfNames.GetMatchingName("/" + key);
dictionary[matchingName] = item;
}
key = null;
item = null;
}
}
}

/// <summary>
/// Parses one object without tracking an indirect object, so an integer is never joined into a
/// reference. Nested arrays and dictionaries decrypt with object number 0 and generation 0.
/// </summary>
internal Mivoza.Pdf.Core.Cos.PdfCosObject ParseObject(byte[] buffer, int objectNumber)
{
ContentTokenType tokenType;
int symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
Mivoza.Pdf.Core.Cos.PdfCosObject pdfCosObject;
switch (tokenType)
{
case ContentTokenType.ArrayStart:
pdfCosObject = this.ParseArray(buffer, 0L, 0);
if (pdfCosObject == null)
return null;
break;
case ContentTokenType.DictionaryStart:
System.Collections.Generic.Dictionary<Mivoza.Pdf.Core.Cos.PdfCosName, Mivoza.Pdf.Core.Cos.PdfCosObject> dictionary = this.ParseDictionaryEntries(buffer, 0L, 0);
if (dictionary == null)
return null;
// A top-level dictionary is wrapped in a container that carries the object number passed in.
Mivoza.Pdf.Core.Cos.PdfCosDictionaryContainer container = new Mivoza.Pdf.Core.Cos.PdfCosDictionaryContainer(dictionary);
container.ReadObjectNumber = objectNumber;
container.OriginalObjectNumber = objectNumber;
pdfCosObject = container;
break;
case ContentTokenType.Name:
pdfCosObject = Mivoza.Pdf.Core.PdfNames.GetMatchingName("/" + PdfWinAnsiEncoding.Instance.Decode(buffer, 0, symbol));
break;
case ContentTokenType.Integer:
case ContentTokenType.Real:
pdfCosObject = new Mivoza.Pdf.Core.Cos.PdfCosNumber(PdfValueConverter.ParseNumber(buffer, 0, symbol));
break;
case ContentTokenType.String:
// Unlike the other parse methods, a top-level string here is converted without calling the
// security handler.
pdfCosObject = new Mivoza.Pdf.Core.Cos.PdfCosString(PdfValueConverter.BytesToText(buffer, 0, symbol));
break;
case ContentTokenType.True:
pdfCosObject = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(true);
break;
case ContentTokenType.False:
pdfCosObject = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(false);
break;
case ContentTokenType.Null:
pdfCosObject = new Mivoza.Pdf.Core.Cos.PdfCosNull();
break;
default:
return null;
}
return pdfCosObject;
}

/// <summary>
/// Reads "n g obj", then one value, then the following token; a "stream" token starts the raw
/// stream data. It returns null if the header or the value is malformed, or if input ends.
/// </summary>
internal Mivoza.Pdf.Core.Cos.PdfCosObject ParseIndirectObject(byte[] buffer)
{
Mivoza.Pdf.Core.Cos.PdfCosObject obj = null;
long objectNumber = 0L;
int generation = 0;
long dataOffset = 0L;
ContentTokenType tokenType;
Mivoza.Pdf.Core.PdfBlockStream streamData = null;
int symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
if (tokenType != ContentTokenType.Integer)
return null;
// The three header tokens must be integer, integer and the obj keyword, in that order.
objectNumber = (int)PdfValueConverter.ParseNumber(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
if (tokenType != ContentTokenType.Integer)
return null;
generation = (int)PdfValueConverter.ParseNumber(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
if (tokenType != ContentTokenType.Obj)
return null;
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
bool tokenRead = false;
switch (tokenType)
{
case ContentTokenType.ArrayStart:
obj = this.ParseArray(buffer, objectNumber, generation);
if (obj == null)
return null;
break;
case ContentTokenType.DictionaryStart:
obj = this.ParseDictionary(buffer, objectNumber, generation);
if (obj == null)
return null;
break;
case ContentTokenType.Name:
obj = Mivoza.Pdf.Core.PdfNames.GetMatchingName("/" + PdfWinAnsiEncoding.Instance.Decode(buffer, 0, symbol));
break;
case ContentTokenType.Real:
obj = new Mivoza.Pdf.Core.Cos.PdfCosNumber(PdfValueConverter.ParseNumber(buffer, 0, symbol));
break;
case ContentTokenType.String:
byte[] data = new byte[symbol];
System.Array.Copy(buffer, data, symbol);
data = securityHandler.Decrypt(data, (int)objectNumber, generation);
if (data != null)
{
Mivoza.Pdf.Core.Cos.PdfCosString pdfCosString = new Mivoza.Pdf.Core.Cos.PdfCosString(PdfValueConverter.BytesToText(data, 0, data.Length));
pdfCosString.BinaryValue = data;
obj = pdfCosString;
}
else
{
obj = Mivoza.Pdf.Core.Cos.PdfCosNull.Instance;
}
break;
case ContentTokenType.True:
obj = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(true);
break;
case ContentTokenType.False:
obj = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(false);
break;
case ContentTokenType.Null:
obj = Mivoza.Pdf.Core.Cos.PdfCosNull.Instance;
break;
case ContentTokenType.Integer:
int firstValue = (int)PdfValueConverter.ParseNumber(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
// An integer followed directly by "stream" or "endobj" is a plain number. The lookahead token is
// kept so that it is not read a second time below.
if (tokenType == ContentTokenType.Stream || tokenType == ContentTokenType.EndObj)
{
obj = new Mivoza.Pdf.Core.Cos.PdfCosNumber((double)firstValue);
tokenRead = true;
break;
}
if (tokenType == ContentTokenType.Integer)
{
int secondValue = (int)PdfValueConverter.ParseNumber(buffer, 0, symbol);
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
if (tokenType == ContentTokenType.Reference)
{
obj = new PdfCosReference(firstValue, secondValue);
break;
}
}
return null;
case ContentTokenType.EndObj:
// An empty "n g obj endobj" yields the shared null instance.
obj = Mivoza.Pdf.Core.Cos.PdfCosNull.Instance;
tokenRead = true;
break;
default:
return null;
}
// Reads the token after the value, expected to be "stream" or "endobj".
if (!tokenRead)
{
symbol = lexer.ReadToken(buffer, out tokenType);
if (symbol < 0)
return null;
}
if (tokenType == ContentTokenType.Stream)
{
// Skips bytes equal to 32, then consumes the next byte. If that byte is 13 and the following byte
// is 10, the 10 is consumed as well, so the data starts just after that pair.
int nextByte = stream.ReadByte();
while (nextByte == 32)
nextByte = stream.ReadByte();
if (nextByte == 13 && stream.Peek() == 10)
stream.ReadByte();
// Records where the raw stream bytes begin, before any data is read.
dataOffset = stream.Position;
// With no /Length entry, or a negative one, the stream data is not read and streamData stays null,
// but the offset is still recorded.
int length = ((Mivoza.Pdf.Core.Cos.PdfCosDictionary)obj).GetIntValue("/Length", -1);
if (length >= 0)
{
streamData = ReadStreamData(length, (int)objectNumber, generation, securityHandler, buffer);
}
}
else if (tokenType == ContentTokenType.EndObj)
dataOffset = 0L;
if (obj.Type == Mivoza.Pdf.Core.Cos.PdfCosObjectType.Dictionary)
{
Mivoza.Pdf.Core.Cos.PdfCosDictionaryContainer dictionaryContainer;
// A nonzero offset means the dictionary was followed by stream data and becomes a PdfCosStream.
// Otherwise it becomes a plain indirect object, which includes the case where the token after it
// was neither keyword.
if (dataOffset > 0L)
{
dictionaryContainer = ((Mivoza.Pdf.Core.Cos.PdfCosDictionary)obj).ToStream();
Mivoza.Pdf.Core.Cos.PdfCosStream pdfCosStream = (Mivoza.Pdf.Core.Cos.PdfCosStream)dictionaryContainer;
pdfCosStream.InternalStream = streamData;
pdfCosStream.DataOffset = dataOffset;
}
else
dictionaryContainer = ((Mivoza.Pdf.Core.Cos.PdfCosDictionary)obj).ToIndirectObject();
// Only dictionary results carry their object number and generation; other values are returned
// unwrapped.
dictionaryContainer.ReadObjectNumber = objectNumber;
dictionaryContainer.OriginalObjectNumber = objectNumber;
dictionaryContainer.OriginalGeneration = generation;
obj = dictionaryContainer;
}
return obj;
}

/// <summary>
/// Copies length bytes from the shared stream into a new block stream, using the caller's buffer as
/// scratch space, which overwrites any token bytes held in it.
/// </summary>
internal Mivoza.Pdf.Core.PdfBlockStream ReadStreamData(int length, int objectNumber, int generation, Mivoza.Pdf.Core.Security.PdfSecurityHandler handler, byte[] buffer)
{
Mivoza.Pdf.Core.PdfBlockStream blockStream = new Mivoza.Pdf.Core.PdfBlockStream();
int requested;
int read;
do
{
// Each pass reads at most one buffer's worth. With length 10000 and a 4096-byte buffer, the passes
// read 4096, 4096 and 1808.
requested = buffer.Length < length ? buffer.Length : length;
read = stream.Read(buffer, 0, requested);
blockStream.Write(buffer, 0, read);
length -= read;
}
while (length > 0 && requested == read);
blockStream.Position = 0L;
// The stream is rewound so decryption starts at its first byte. The `as` cast yields null if the
// handler returns a stream that is not a PdfBlockStream.
return handler.DecryptStream((System.IO.Stream)blockStream, objectNumber, generation) as Mivoza.Pdf.Core.PdfBlockStream;
}
}
}
