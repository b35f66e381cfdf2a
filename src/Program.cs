/*
 * Static helpers on raw pointer structs, in three groups. Singly linked lists of categories,
 * items, customers, orders and order items get recursive append, accessors and delete routines
 * whose bit-0 flag decides whether memory is freed. Stream, file-buffer and string routines keep
 * state as bit flags and attach a buffer's indirect pointers either to its own fields or to a C
 * `FILE`'s fields. A collation-key routine maps byte ranges through a locale. `Main` starts a
 * Windows Forms application on `pos.ModifyMenuForm`.
 */
using System;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Windows.Forms;


internal unsafe partial class Module1
{
    /// <summary>
    /// Builds a sort key for the byte range `[_string2, _end2)` into `[_string1, _end1)` and
    /// returns the key length it needs, writing only when that fits. The caller compares the result
    /// to its buffer size: source 5 bytes with a 3-byte destination returns 5 and writes nothing.
    /// `uint.MaxValue` is returned when the locale mapping reports failure.
    /// </summary>
    internal static uint _Strxfrm(sbyte* _string1, sbyte* _end1, sbyte* _string2, sbyte* _end2, _Collvec* ploc)
    {
        // End pointers are exclusive, so each length is the plain pointer difference.
        uint destLength = (uint)(_end1 - _string1);
        uint sourceLength = (uint)(_end2 - _string2);
        uint result = uint.MaxValue;
        uint localeHandle;
        uint codePage;
        // With no `_Collvec` given, the handle and code page come from the current locale instead.
        if (ploc == null)
        {
            localeHandle = ___lc_handle_func()[1];
            codePage = ___lc_collate_cp_func();
        }
        else
        {
            localeHandle = (uint)ploc->_Hand;
            codePage = (uint)ploc->_Page;
        }
        // With both locale values zero, the key is the source bytes themselves, so its length
        // equals the source length.
        if (localeHandle == 0u && codePage == 0u)
        {
            // The copy is skipped when it would overrun the destination, but the needed length is
            // still returned.
            if (sourceLength <= destLength)
            {
                memcpy(_string1, _string2, sourceLength);
            }
            result = sourceLength;
        }
        else
        {
            // This first call passes a null output and zero length, so it only measures the key.
            int keyLength = __crtLCMapStringA(0, localeHandle, 1024u, _string2, (int)sourceLength, null, 0, (int)codePage, 1);
            // A zero length means the mapping failed, leaving result at `uint.MaxValue`.
            if (0 != keyLength)
            {
                result = (uint)keyLength;
                // The second call writes the key only when the measured length fits in the
                // destination.
                if (keyLength <= (int)destLength)
                {
                    __crtLCMapStringA(0, localeHandle, 1024u, _string2, (int)sourceLength, _string1, (int)destLength, (int)codePage, 1);
                }
            }
        }
        return result;
    }
    internal static void SetCatType(Cat* a, int i)
    {
        a->Type = i;
    }
    internal static int GetCatType(Cat* a)
    {
        int type = a->Type;
        return type;
    }
    internal static void SetCatNext(Cat* a, Cat* n)
    {
        a->Next = n;
    }
    internal static Cat* GetCatNext(Cat* a)
    {
        Cat* next = a->Next;
        return next;
    }
    internal static void SetCatItems(Cat* a, Item* i)
    {
        a->ItemsFirst = i;
    }
    /// <summary>
    /// An empty list takes `i` as its head; otherwise `i` is linked after the current tail, with
    /// its own `Next` chain kept.
    /// </summary>
    internal static void AddCatItem(Cat* a, Item* i)
    {
        if (a->ItemsFirst == null)
        {
            a->ItemsFirst = i;
        }
        else
        {
            AppendItem(a->ItemsFirst, i);
        }
    }
    internal static Item* GetCatItems(Cat* a)
    {
        Item* itemsFirst = a->ItemsFirst;
        return itemsFirst;
    }
    /// <summary>
    /// Walks recursively to the last category, one stack frame per node, and links `c` there
    /// together with anything already chained after `c`.
    /// </summary>
    internal static void AppendCat(Cat* a, Cat* c)
    {
        if (a->Next == null)
        {
            a->Next = c;
        }
        else
        {
            AppendCat(a->Next, c);
        }
    }
    internal static void SetCatNumber(Cat* a, int i)
    {
        a->Number = i;
    }
    internal static int GetCatNumber(Cat* a)
    {
        int number = a->Number;
        return number;
    }
    /// <summary>
    /// Bit 0 of _P decides whether the memory itself is freed after the teardown call. With the bit
    /// clear, only DestroyCat runs and the block stays allocated. The pointer is returned either
    /// way, so callers must not use it after a delete with bit 0 set.
    /// </summary>
    internal static void* DeleteCat(Cat* a, uint _P)
    {
        DestroyCat(a);
        if (0u != (_P & 1u))
        {
            delete(a);
        }
        return a;
    }
    /// <summary>
    /// Same bit-0 rule as `DeleteCat`: `DestroyItem` always runs, and the block is freed only when
    /// bit 0 is set.
    /// </summary>
    internal static void* DeleteItem(Item* a, uint _P)
    {
        DestroyItem(a);
        if (0u != (_P & 1u))
        {
            delete(a);
        }
        return a;
    }
    internal static void* DeleteCustomerInfo(CustomerInfo* a, uint _P)
    {
        DestroyCustomerInfo(a);
        if (0u != (_P & 1u))
        {
            delete(a);
        }
        return a;
    }
    internal static void SetCustomerNext(CustomerInfo* a, CustomerInfo* n)
    {
        a->Next = n;
    }
    internal static CustomerInfo* GetCustomerNext(CustomerInfo* a)
    {
        CustomerInfo* next = a->Next;
        return next;
    }
    /// <summary>
    /// Recursive tail walk, like `AppendCat`; cost and stack depth grow with the customer list
    /// length.
    /// </summary>
    internal static void AppendCustomer(CustomerInfo* a, CustomerInfo* n)
    {
        if (a->Next == null)
        {
            a->Next = n;
        }
        else
        {
            AppendCustomer(a->Next, n);
        }
    }
    internal static std._Mutex* ConstructMutex(std._Mutex* a)
    {
        _Mutex_ctor(a);
        return a;
    }
    internal static void LockMutex(std._Mutex* a)
    {
        _Mutex_Lock(a);
    }
    internal static void UnlockMutex(std._Mutex* a)
    {
        _Mutex_Unlock(a);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool QueryRuntimeFlag()
    {
        bool result = ksq();
        return result;
    }
    internal static int CompareChars(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        int result = memcmp(_First1, _First2, _Count);
        return result;
    }
    /// <summary>
    /// Returns `*_Meta` unless it equals `ecg()`. In that case it returns 1 when `ecg()` is 0 and 0
    /// otherwise. For example, `*_Meta` 5 with `ecg()` 5 gives 0, and 0 with 0 gives 1.
    /// </summary>
    internal static int ResolveMeta(int* _Meta)
    {
        int result;
        if (*_Meta != ecg())
        {
            result = *_Meta;
        }
        else
        {
            if (ecg() == 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
        }
        return result;
    }
    /// <summary>
    /// `_Ptr` takes the result of `ksp()`, and `eez` is then called on `krn()`'s result viewed as a
    /// facet pointer.
    /// </summary>
    internal static std.locale* ConstructLocale(std.locale* a)
    {
        a->_Ptr = ksp();
        eez((std.locale.facet*)krn());
        return a;
    }
    /// <summary>
    /// Forwards to the three-argument overload with `_Reraise` false.
    /// </summary>
    internal static void SetStreamState(std.ios_base* a, int _State)
    {
        SetStreamState(a, _State, false);
    }
    internal static int GetStreamState(std.ios_base* a)
    {
        int state = a->_Mystate;
        return state;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StreamGood(std.ios_base* a)
    {
        // Good only when no state bit at all is set.
        return GetStreamState(a) == 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StreamEof(std.ios_base* a)
    {
        // Bit 1 is tested here, while `StreamFail` tests mask 6, bits 2 and 4. A state of 5 (1|4)
        // is therefore eof and fail together, and not good.
        return (GetStreamState(a) & 1) != 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StreamFail(std.ios_base* a)
    {
        return (GetStreamState(a) & 6) != 0;
    }
    /// <summary>
    /// Resets every field before the state and locale are set. `_Ploc` is cleared first so it is
    /// null if locale allocation fails.
    /// </summary>
    internal static void InitIosBase(std.ios_base* a)
    {
        a->_Ploc = null;
        a->_Stdstr = 0;
        a->_Except = 0;
        a->_Fmtfl = 513;
        a->_Prec = 6;
        a->_Wide = 0;
        a->_Arr = null;
        a->_Calls = null;
        SetStreamState(a, 0);
        std.locale* loc;
        // A 4-byte block holds the locale; when allocation returns null, `_Ploc` stays null.
        std.locale* newLocale = (std.locale*)@new(4u);
        if (newLocale != null)
        {
            loc = ConstructLocale(newLocale);
        }
        else
        {
            loc = null;
        }
        a->_Ploc = loc;
    }
    /// <summary>
    /// Writes character 10, a newline, then flushes, and returns the same stream so calls can
    /// chain.
    /// </summary>
    internal static std.basic_ostream* WriteEndl(std.basic_ostream* _Ostr)
    {
        PutChar(_Ostr, 10);
        FlushStream(_Ostr);
        return _Ostr;
    }
    internal static void DestroySentry(std.basic_istream.sentry* a)
    {
        DestroySentryBase((std.basic_istream._Sentry_base*)a);
    }
    /// <summary>
    /// `fgetc` returns -1 only at end of file or on error. A byte 255 is stored as sbyte -1 but
    /// still reports true, because the check is made on the int.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReadByte(sbyte* _Byte, _iobuf* _File)
    {
        bool result;
        int ch = fgetc(_File);
        if (ch == -1)
        {
            result = false;
        }
        else
        {
            *_Byte = (sbyte)ch;
            result = true;
        }
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool WriteByte(sbyte _Byte, _iobuf* _File)
    {
        // `fputc` returns -1 on failure, which becomes false here.
        return fputc(_Byte, _File) != -1;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UngetByte(sbyte* _Byte, _iobuf* _File)
    {
        // The cast to byte turns negative sbytes into 128..255, so sbyte -1 is pushed back as 255
        // rather than as the -1 end marker.
        return ungetc((byte)(*_Byte), _File) != -1;
    }
    /// <summary>
    /// Both teardown calls receive the address 88 bytes into the object, where the `basic_ios` part
    /// is taken to begin.
    /// </summary>
    internal static void DestroyInputFileStream(std.basic_ifstream* a)
    {
        std.basic_ios* ios = (std.basic_ios*)((byte*)a + 88);
        InputFileStreamDestructor((std.basic_ifstream*)ios);
        IosDestructor(ios);
    }
    internal static void* DeleteOrderItem(OrderItem* a, uint _P)
    {
        DestroyOrderItem(a);
        if (0u != (_P & 1u))
        {
            delete(a);
        }
        return a;
    }
    /// <summary>
    /// Same pattern as the input stream, with the `basic_ios` part 84 bytes into the object.
    /// </summary>
    internal static void DestroyOutputFileStream(std.basic_ofstream* a)
    {
        std.basic_ios* ios = (std.basic_ios*)((byte*)a + 84);
        OutputFileStreamDestructor((std.basic_ofstream*)ios);
        IosDestructor(ios);
    }
    internal static std.basic_string* AssignCString(std.basic_string* a, sbyte* _Ptr)
    {
        std.basic_string* result = AssignString(a, _Ptr);
        return result;
    }
    /// <summary>
    /// Compares the whole string with `_Ptr` measured by `strlen`, so `_Ptr` must be
    /// NUL-terminated.
    /// </summary>
    internal static int CompareString(std.basic_string* a, sbyte* _Ptr)
    {
        int result = CompareString(a, 0u, (uint)a->_Mysize, _Ptr, strlen(_Ptr));
        return result;
    }
    /// <summary>
    /// ORs `_State` into the current bits, so it can only add bits; zero does nothing.
    /// </summary>
    internal static void SetStateBits(std.basic_ios* a, int _State, [MarshalAs(UnmanagedType.U1)] bool _Reraise)
    {
        if (0 != _State)
        {
            ClearState(a, GetStreamState((std.ios_base*)a) | _State, _Reraise);
        }
    }
    internal static std.basic_streambuf* GetStreamBuffer(std.basic_ios* a)
    {
        std.basic_streambuf* result = a->_Mystrbuf;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SentryOk(std.basic_istream.sentry* a)
    {
        bool result = a->_Ok != 0;
        return result;
    }
    /// <summary>
    /// A null buffer with count 0 selects mode 4, and anything else mode 0. On `setvbuf` success
    /// the buffer is re-attached to the `FILE` as open. With no file, or when `setvbuf` fails, it
    /// returns null.
    /// </summary>
    internal static std.basic_streambuf* SetFileBuffer(std.basic_filebuf* a, sbyte* _Buffer, int _Count)
    {
        if (a->_Myfile != null)
        {
            int mode;
            if (_Buffer == null && _Count == 0)
            {
                mode = 4;
            }
            else
            {
                mode = 0;
            }
            if (setvbuf(a->_Myfile, _Buffer, mode, (uint)_Count) == 0)
            {
                InitFileBuffer(a, a->_Myfile, std.basic_filebuf._Initfl._Openfl);
                return (std.basic_streambuf*)a;
            }
        }
        return null;
    }
    internal static void ImbueFileBuffer(std.basic_filebuf* a, std.locale* _Loc)
    {
        // The locale's converter is handed to `InitCodeConverter`, which may drop it or reset the
        // buffer pointers.
        InitCodeConverter(a, GetCodeConverter(_Loc));
    }
    internal static std.basic_string* AssignString(std.basic_string* a, sbyte* _Ptr)
    {
        // Length comes from `strlen`, so `_Ptr` must be NUL-terminated.
        std.basic_string* result = AssignString(a, _Ptr, strlen(_Ptr));
        return result;
    }
    /// <summary>
    /// An _Off past the end calls ThrowInvalidPosition(). _N0 is clipped to the characters left
    /// after _Off. The bytes are compared over the shorter of the two lengths, and when they are
    /// equal the shorter string orders first. For example, "abc" against "abcd" compares 3 equal
    /// bytes, then returns -1 because 3 &lt; 4.
    /// </summary>
    internal static int CompareString(std.basic_string* a, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
    {
        if ((uint)a->_Mysize < _Off)
        {
            ThrowInvalidPosition();
        }
        // `_N0` is clipped to what remains after `_Off`: size 5, offset 3 and `_N0` 10 give 2.
        if ((uint)(a->_Mysize - (int)_Off) < _N0)
        {
            _N0 = (uint)a->_Mysize - _Off;
        }
        uint length = _N0 < _Count ? _N0 : _Count;
        // Only the first `length` bytes are compared; lengths decide ties.
        int difference = CompareChars(GetStringChars(a) + (int)_Off, _Ptr, length);
        int result;
        if (0 != difference)
        {
            result = difference;
        }
        else
        {
            if (_N0 < _Count)
            {
                result = -1;
            }
            else
            {
                if (_N0 == _Count)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Replaces the whole state rather than ORing it. A stream with no buffer always gets bit 4
    /// added, so it can never return to good.
    /// </summary>
    internal static void ClearState(std.basic_ios* a, int _State, [MarshalAs(UnmanagedType.U1)] bool _Reraise)
    {
        int state;
        if (a->_Mystrbuf == null)
        {
            state = _State | 4;
        }
        else
        {
            state = _State;
        }
        SetStreamState((std.ios_base*)a, state, _Reraise);
    }
    internal static sbyte GetFillChar(std.basic_ios* a)
    {
        sbyte result = a->_Fillch;
        return result;
    }
    internal static void UnlockStreamBuffer(std.basic_streambuf* a)
    {
        UnlockMutex(&a->_Mylock);
    }
    /// <summary>
    /// This tries both EndWrite and fclose even if EndWrite fails. Either failure makes the result
    /// null. The buffer is reset to the closed state in every path, including when no file was
    /// open.
    /// </summary>
    internal static std.basic_filebuf* CloseFile(std.basic_filebuf* a)
    {
        // Starts as success and becomes null on any failure path.
        std.basic_filebuf* result = a;
        if (a->_Myfile == null)
        {
            result = null;
        }
        else
        {
            if (!EndWrite(a))
            {
                result = null;
            }
            if (fclose(a->_Myfile) != 0)
            {
                result = null;
            }
        }
        InitFileBuffer(a, null, std.basic_filebuf._Initfl._Closefl);
        return result;
    }
    /// <summary>
    /// `_Closef` becomes 1 only for `_Openfl`. The pointers are first aimed at the object's own
    /// zeroed fields. With a file, they are redirected to the `FILE`'s `_base`, `_ptr` and `_cnt`,
    /// shared by get and put, so reads and writes move the `FILE`'s own pointers.
    /// </summary>
    internal static void InitFileBuffer(std.basic_filebuf* a, _iobuf* _File, std.basic_filebuf._Initfl _Which)
    {
        int on = _Which == std.basic_filebuf._Initfl._Openfl ? 1 : 0;
        a->_Closef = (sbyte)on;
        a->_Wrotesome = 0;
        InitBufferPointers((std.basic_streambuf*)a);
        if (_File != null)
        {
            sbyte** pBase = &_File->_base;
            sbyte** pNext = &_File->_ptr;
            int* pCount = &_File->_cnt;
            InitBufferPointers((std.basic_streambuf*)a, pBase, pNext, pCount, pBase, pNext, pCount);
        }
        a->_Myfile = _File;
        // Conversion state is reset and any converter dropped; `ImbueFileBuffer` is where one is
        // set again.
        a->_State = InitialConversionState;
        a->_Pcvt = null;
    }
    /// <summary>
    /// When AlwaysNoConversion reports true, no converter is kept. Otherwise the converter is
    /// stored and the buffer pointers are reset to the object's own fields, so they are no longer
    /// tied to the FILE.
    /// </summary>
    internal static void InitCodeConverter(std.basic_filebuf* a, std.codecvt* _Newpcvt)
    {
        if (AlwaysNoConversion((std.codecvt_base*)_Newpcvt))
        {
            a->_Pcvt = null;
        }
        else
        {
            a->_Pcvt = _Newpcvt;
            InitBufferPointers((std.basic_streambuf*)a);
        }
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OutputSentryOk(std.basic_ostream.sentry* a)
    {
        bool result = a->_Ok != 0;
        return result;
    }
    /// <summary>
    /// Starts unfailed and bound to `_Sb`; a null `_Sb` is stored as is.
    /// </summary>
    internal static std.ostreambuf_iterator* InitOutputIterator(std.ostreambuf_iterator* a, std.basic_streambuf* _Sb)
    {
        a->_Failed = 0;
        a->_Strbuf = _Sb;
        return a;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OutputIteratorFailed(std.ostreambuf_iterator* a)
    {
        bool result = a->_Failed != 0;
        return result;
    }
    /// <summary>
    /// `_Got` is 1 when there is no buffer and 0 otherwise, so a null-buffer iterator starts with
    /// `_Got` already set.
    /// </summary>
    internal static std.istreambuf_iterator* InitInputIterator(std.istreambuf_iterator* a, std.basic_streambuf* _Sb)
    {
        a->_Strbuf = _Sb;
        int on;
        if (_Sb == null)
        {
            on = 1;
        }
        else
        {
            on = 0;
        }
        a->_Got = (sbyte)on;
        return a;
    }
    /// <summary>
    /// `_Fpos` is zeroed, so a new position's value is carried by `_Myoff` alone.
    /// </summary>
    internal static std.fpos* InitFilePosition(std.fpos* a, int _State, long _Fileposition)
    {
        a->_Fpos = 0;
        a->_Myoff = _Fileposition;
        a->_Mystate = _State;
        return a;
    }
    internal static int GetPositionState(std.fpos* a)
    {
        int state = a->_Mystate;
        return state;
    }
    internal static long GetPositionOffset(std.fpos* a)
    {
        long off = a->_Myoff;
        return off;
    }
    /// <summary>
    /// `_Myoff` is cut to int, keeping only its low 32 bits: an offset of 4294967301 plus `_Fpos` 0
    /// yields 5.
    /// </summary>
    internal static int GetPosition(std.fpos* a)
    {
        int result = a->_Fpos + (int)a->_Myoff;
        return result;
    }
    internal static std.basic_ostream* GetTiedStream(std.basic_ios* a)
    {
        std.basic_ostream* tiedStream = a->_Tiestr;
        return tiedStream;
    }
    /// <summary>
    /// The fill character is WidenChar(a, 32), with 32 being the space. A null buffer sets bit 4
    /// right away, so the stream starts out failed.
    /// </summary>
    internal static void InitIos(std.basic_ios* a, std.basic_streambuf* _Strbuf, [MarshalAs(UnmanagedType.U1)] bool _Isstd)
    {
        InitIosBase((std.ios_base*)a);
        a->_Mystrbuf = _Strbuf;
        a->_Tiestr = null;
        a->_Fillch = WidenChar(a, 32);
        if (a->_Mystrbuf == null)
        {
            SetStateBits(a, 4, false);
        }
        if (_Isstd)
        {
            AddStandardStream((std.ios_base*)a);
        }
        else
        {
            ((std.ios_base*)a)->_Stdstr = 0;
        }
    }
    internal static void LockStreamBuffer(std.basic_streambuf* a)
    {
        LockMutex(&a->_Mylock);
    }
    /// <summary>
    /// The indirect pointers are aimed at the object's own fields, then zeroed through SetPutArea
    /// and SetGetArea. This order matters: zeroing first would write through stale pointers.
    /// </summary>
    internal static void InitBufferPointers(std.basic_streambuf* a)
    {
        a->_IGfirst = &a->_Gfirst;
        a->_IPfirst = &a->_Pfirst;
        a->_IGnext = &a->_Gnext;
        a->_IPnext = &a->_Pnext;
        a->_IGcount = &a->_Gcount;
        a->_IPcount = &a->_Pcount;
        SetPutArea(a, 0, 0);
        SetGetArea(a, 0, 0, 0);
    }
    /// <summary>
    /// Installs the six indirect pointers as given and does not zero the areas they point to.
    /// </summary>
    internal static void InitBufferPointers(std.basic_streambuf* a, sbyte** _Gf, sbyte** _Gn, int* _Gc, sbyte** _Pf, sbyte** _Pn, int* _Pc)
    {
        a->_IGfirst = _Gf;
        a->_IPfirst = _Pf;
        a->_IGnext = _Gn;
        a->_IPnext = _Pn;
        a->_IGcount = _Gc;
        a->_IPcount = _Pc;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringEquals(std.basic_string* _Left, sbyte* _Right)
    {
        return CompareString(_Left, _Right) == 0;
    }
    /// <summary>
    /// An `_Off` equal to the size is accepted, pointing just past the last character; a larger one
    /// calls `_invalid_parameter_noinfo`.
    /// </summary>
    internal static sbyte* StringAt(std.basic_string* a, uint _Off)
    {
        if (_Off > (uint)a->_Mysize)
        {
            _invalid_parameter_noinfo();
        }
        sbyte* result = GetStringChars(a) + (int)_Off;
        return result;
    }
    internal static void SetItemPrice(Item* a, double p)
    {
        a->Prix = p;
    }
    internal static double GetItemPrice(Item* a)
    {
        double prix = a->Prix;
        return prix;
    }
    internal static void SetItemNumber(Item* a, int i)
    {
        a->Number = i;
    }
    internal static int GetItemNumber(Item* a)
    {
        int number = a->Number;
        return number;
    }
    internal static void SetItemNext(Item* a, Item* i)
    {
        a->Next = i;
    }
    internal static Item* GetItemNext(Item* a)
    {
        Item* next = a->Next;
        return next;
    }
    /// <summary>
    /// Recursive tail append; the stack depth equals the number of items already in the chain.
    /// </summary>
    internal static void AppendItem(Item* a, Item* i)
    {
        if (a->Next == null)
        {
            a->Next = i;
        }
        else
        {
            AppendItem(a->Next, i);
        }
    }
    /// <summary>
    /// Only `It` and `Next` are cleared; quantity and total price keep whatever the memory held.
    /// </summary>
    internal static OrderItem* InitOrderItem(OrderItem* t)
    {
        t->It = null;
        t->Next = null;
        return t;
    }
    internal static void SetOrderItemNext(OrderItem* a, OrderItem* n)
    {
        a->Next = n;
    }
    internal static OrderItem* GetOrderItemNext(OrderItem* a)
    {
        OrderItem* next = a->Next;
        return next;
    }
    /// <summary>
    /// Recursive tail walk; `i` keeps its own `Next` chain when linked.
    /// </summary>
    internal static void AppendOrderItem(OrderItem* a, OrderItem* i)
    {
        if (a->Next == null)
        {
            a->Next = i;
        }
        else
        {
            AppendOrderItem(a->Next, i);
        }
    }
    internal static void SetOrderItemQuantity(OrderItem* a, int q)
    {
        a->Quantity = q;
    }
    internal static int GetOrderItemQuantity(OrderItem* a)
    {
        int quantity = a->Quantity;
        return quantity;
    }
    internal static void SetOrderItemItem(OrderItem* a, Item* i)
    {
        a->It = i;
    }
    internal static Item* GetOrderItemItem(OrderItem* a)
    {
        Item* it = a->It;
        return it;
    }
    internal static void SetOrderItemTotalPrice(OrderItem* a, double tp)
    {
        a->Tprice = tp;
    }
    internal static double GetOrderItemTotalPrice(OrderItem* a)
    {
        double tprice = a->Tprice;
        return tprice;
    }
    /// <summary>
    /// Each order item owns its `Item` and every node after it. Teardown frees the rest of the
    /// chain recursively, with bit 0 set, before the `Item`. An `Item` used here must not be freed
    /// or reached elsewhere afterward.
    /// </summary>
    internal static void DestroyOrderItem(OrderItem* a)
    {
        OrderItem* next = a->Next;
        if (next != null)
        {
            DeleteOrderItem(next, 1u);
        }
        Item* it = a->It;
        if (it != null)
        {
            DeleteItem(it, 1u);
        }
    }
    /// <summary>
    /// The `OrderTotal` setters only store values; nothing here derives tax, totals or counts from
    /// one another.
    /// </summary>
    internal static void SetOrderAmount(OrderTotal* c, double a)
    {
        c->Amount = a;
    }
    internal static void SetOrderNetAmount(OrderTotal* c, double a)
    {
        c->NetAmount = a;
    }
    internal static void SetOrderTax(OrderTotal* c, double a)
    {
        c->Tax = a;
    }
    internal static void SetOrderTotal(OrderTotal* c, double a)
    {
        c->Total = a;
    }
    internal static void SetOrderItemsCount(OrderTotal* c, int a)
    {
        c->ItemsCount = a;
    }
    internal static void SetOrderShipping(OrderTotal* c, double a)
    {
        c->Shipping = a;
    }
    internal static void SetOrderDiscount(OrderTotal* c, double a)
    {
        c->Discount = a;
    }
    internal static double GetOrderAmount(OrderTotal* a)
    {
        double amount = a->Amount;
        return amount;
    }
    internal static double GetOrderNetAmount(OrderTotal* a)
    {
        double netAmount = a->NetAmount;
        return netAmount;
    }
    internal static double GetOrderTax(OrderTotal* a)
    {
        double tax = a->Tax;
        return tax;
    }
    internal static double GetOrderTotal(OrderTotal* a)
    {
        double total = a->Total;
        return total;
    }
    internal static int GetOrderItemsCount(OrderTotal* a)
    {
        int itemsCount = a->ItemsCount;
        return itemsCount;
    }
    internal static double GetOrderShipping(OrderTotal* a)
    {
        double shipping = a->Shipping;
        return shipping;
    }
    internal static double GetOrderDiscount(OrderTotal* a)
    {
        double discount = a->Discount;
        return discount;
    }
    internal static void SetOrderNumber(OrderTotal* c, int a)
    {
        c->Number = a;
    }
    internal static int GetOrderNumber(OrderTotal* a)
    {
        int number = a->Number;
        return number;
    }
    internal static void SetOrderCustomer(OrderTotal* a, CustomerInfo* c)
    {
        a->Customer = c;
    }
    internal static CustomerInfo* GetOrderCustomer(OrderTotal* a)
    {
        CustomerInfo* customer = a->Customer;
        return customer;
    }
    internal static void SetOrderPayment(OrderTotal* a, Payment* p)
    {
        a->Payment = p;
    }
    internal static Payment* GetOrderPayment(OrderTotal* a)
    {
        Payment* payment = a->Payment;
        return payment;
    }
    internal static void SetOrderItems(OrderTotal* a, OrderItem* o)
    {
        a->Items = o;
    }
    internal static OrderItem* GetOrderItems(OrderTotal* a)
    {
        OrderItem* items = a->Items;
        return items;
    }
    internal static void SetOrderNext(OrderTotal* a, OrderTotal* n)
    {
        a->Next = n;
    }
    internal static OrderTotal* GetOrderNext(OrderTotal* a)
    {
        OrderTotal* next = a->Next;
        return next;
    }
    /// <summary>
    /// Recursive tail append over the `Next` chain.
    /// </summary>
    internal static void AppendOrder(OrderTotal* a, OrderTotal* n)
    {
        if (a->Next == null)
        {
            a->Next = n;
        }
        else
        {
            AppendOrder(a->Next, n);
        }
    }
    /// <summary>
    /// `Up` is a separate link from `Next` and is never followed by `AppendOrder`.
    /// </summary>
    internal static void SetOrderUp(OrderTotal* a, OrderTotal* n)
    {
        a->Up = n;
    }
    internal static OrderTotal* GetOrderUp(OrderTotal* a)
    {
        OrderTotal* up = a->Up;
        return up;
    }
    /// <summary>
    /// Windows Forms needs the single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    internal static void Main()
    {
        // Visual style and text rendering settings must be made before the first form is created.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        // Blocks, running the message loop until this form closes.
        Application.Run(new pos.ModifyMenuForm());
    }
}
