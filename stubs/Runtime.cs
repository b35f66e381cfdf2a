// Stand-in for the MSVC C and C++ runtime that the program's native half was linked against.
// Module1 calls these as its own globals. Only the members it calls are here: the small C
// functions do their real work; the stream, locale and mutex parts do the least that lets their
// callers go on, since no job of the menu editor runs through them.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    // The "C" locale: no category has a locale handle and collation has no code page.
    private static readonly uint* lcHandles = (uint*)GCHandle.Alloc(new uint[6], GCHandleType.Pinned).AddrOfPinnedObject();

    internal static void* memcpy(void* dst, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dst, count, count);
        return dst;
    }
    internal static int memcmp(void* a, void* b, uint count)
    {
        for (uint i = 0; i < count; i++)
        {
            int diff = ((byte*)a)[i] - ((byte*)b)[i];
            if (diff != 0)
            {
                return diff;
            }
        }
        return 0;
    }
    internal static void* @new(uint size)
    {
        return Marshal.AllocHGlobal((int)size).ToPointer();
    }
    internal static void delete(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }
    /// <summary>
    /// When the buffer count runs out, this returns -1 without reading more. The C fgetc would
    /// refill the buffer from the file instead.
    /// </summary>
    internal static int fgetc(_iobuf* f)
    {
        if (f->_cnt <= 0)
        {
            return -1;
        }
        f->_cnt--;
        return (byte)*f->_ptr++;
    }
    /// <summary>
    /// A full buffer makes this return -1 with nothing written, where the C fputc flushes the
    /// buffer to the file and goes on.
    /// </summary>
    internal static int fputc(int c, _iobuf* f)
    {
        if (f->_cnt <= 0)
        {
            return -1;
        }
        f->_cnt--;
        *f->_ptr++ = (sbyte)c;
        return (byte)c;
    }
    internal static int ungetc(int c, _iobuf* f)
    {
        if (c == -1 || f->_ptr <= f->_base)
        {
            return -1;
        }
        f->_cnt++;
        *--f->_ptr = (sbyte)c;
        return (byte)c;
    }
    /// <summary>
    /// Mode and size are ignored, unlike the C setvbuf, so the buffer is left with no room and
    /// nothing later refills it.
    /// </summary>
    internal static int setvbuf(_iobuf* f, sbyte* buffer, int mode, uint size)
    {
        f->_base = buffer;
        f->_ptr = buffer;
        f->_cnt = 0;
        return 0;
    }
    /// <summary>
    /// Unlike the C fclose, this flushes no data and closes no file. It only clears the buffer
    /// count.
    /// </summary>
    internal static int fclose(_iobuf* f)
    {
        f->_cnt = 0;
        return 0;
    }
    /// <summary>
    /// This throws an ArgumentException, where the C runtime's default handler ends the process.
    /// </summary>
    internal static void _invalid_parameter_noinfo()
    {
        throw new ArgumentException("invalid parameter");
    }
    internal static uint* ___lc_handle_func()
    {
        return lcHandles;
    }
    internal static uint ___lc_collate_cp_func()
    {
        return 0u;
    }
    // Only the "C" locale is known here, so a mapping for any other locale fails.
    internal static int __crtLCMapStringA(int localeName, uint locale, uint flags, sbyte* src, int srcCount, sbyte* dst, int dstCount, int codePage, int error)
    {
        return 0;
    }

    internal const int InitialConversionState = 0;
    internal static void _Mutex_ctor(std._Mutex* m)
    {
    }
    /// <summary>
    /// No locking happens here, unlike the C++ runtime mutex.
    /// </summary>
    internal static void _Mutex_Lock(std._Mutex* m)
    {
    }
    internal static void _Mutex_Unlock(std._Mutex* m)
    {
    }
    internal static bool ksq()
    {
        return false;
    }
    internal static int ecg()
    {
        return -1;
    }
    internal static void* ksp()
    {
        return null;
    }
    internal static void* krn()
    {
        return null;
    }
    internal static void eez(std.locale.facet* f)
    {
    }
    internal static void SetStreamState(std.ios_base* a, int state, bool reraise)
    {
        a->_Mystate = state;
        if ((state & a->_Except) != 0)
        {
            throw new IOException("ios_base::failure");
        }
    }
    internal static std.basic_ostream* PutChar(std.basic_ostream* a, sbyte c)
    {
        return a;
    }
    internal static std.basic_ostream* FlushStream(std.basic_ostream* a)
    {
        return a;
    }
    internal static void DestroySentryBase(std.basic_istream._Sentry_base* a)
    {
    }
    internal static void InputFileStreamDestructor(std.basic_ifstream* a)
    {
    }
    internal static void OutputFileStreamDestructor(std.basic_ofstream* a)
    {
    }
    internal static void IosDestructor(std.basic_ios* a)
    {
    }
    internal static std.basic_string* AssignString(std.basic_string* a, sbyte* p, uint count)
    {
        a->_Myptr = p;
        a->_Mysize = (int)count;
        return a;
    }
    internal static uint strlen(sbyte* p)
    {
        uint n = 0;
        while (p[n] != 0)
        {
            n++;
        }
        return n;
    }
    internal static void ThrowInvalidPosition()
    {
        throw new ArgumentOutOfRangeException("invalid string position");
    }
    internal static sbyte* GetStringChars(std.basic_string* a)
    {
        return a->_Myptr;
    }
    internal static std.codecvt* GetCodeConverter(std.locale* loc)
    {
        return null;
    }
    internal static bool EndWrite(std.basic_filebuf* a)
    {
        return true;
    }
    internal static bool AlwaysNoConversion(std.codecvt_base* a)
    {
        return true;
    }
    internal static sbyte WidenChar(std.basic_ios* a, sbyte c)
    {
        return c;
    }
    internal static void AddStandardStream(std.ios_base* a)
    {
    }
    internal static void SetPutArea(std.basic_streambuf* a, int first, int last)
    {
        *a->_IPfirst = (sbyte*)first;
        *a->_IPnext = (sbyte*)first;
        *a->_IPcount = last - first;
    }
    internal static void SetGetArea(std.basic_streambuf* a, int first, int next, int last)
    {
        *a->_IGfirst = (sbyte*)first;
        *a->_IGnext = (sbyte*)next;
        *a->_IGcount = last - next;
    }
}

internal unsafe struct _iobuf
{
    internal sbyte* _ptr;
    internal int _cnt;
    internal sbyte* _base;
}

internal struct _Collvec
{
    internal int _Hand;
    internal int _Page;
}

namespace std
{
    internal struct _Mutex
    {
    }

    internal unsafe struct locale
    {
        internal void* _Ptr;

        internal struct facet
        {
        }
    }

    internal unsafe struct ios_base
    {
        internal int _Mystate;
        internal int _Except;
        internal int _Fmtfl;
        internal int _Prec;
        internal int _Wide;
        internal int _Stdstr;
        internal void* _Arr;
        internal void* _Calls;
        internal locale* _Ploc;
    }

    internal unsafe struct basic_ios
    {
        internal ios_base _Base;
        internal basic_streambuf* _Mystrbuf;
        internal basic_ostream* _Tiestr;
        internal sbyte _Fillch;
    }

    internal struct basic_ostream
    {
        internal struct sentry
        {
            internal sbyte _Ok;
        }
    }

    internal struct basic_istream
    {
        internal struct _Sentry_base
        {
        }

        internal struct sentry
        {
            internal _Sentry_base _Base;
            internal sbyte _Ok;
        }
    }

    internal struct basic_ifstream
    {
    }

    internal struct basic_ofstream
    {
    }

    internal unsafe struct basic_string
    {
        internal sbyte* _Myptr;
        internal int _Mysize;
    }

    internal unsafe struct basic_streambuf
    {
        internal _Mutex _Mylock;
        internal sbyte* _Gfirst;
        internal sbyte* _Pfirst;
        internal sbyte** _IGfirst;
        internal sbyte** _IPfirst;
        internal sbyte* _Gnext;
        internal sbyte* _Pnext;
        internal sbyte** _IGnext;
        internal sbyte** _IPnext;
        internal int _Gcount;
        internal int _Pcount;
        internal int* _IGcount;
        internal int* _IPcount;
    }

    internal unsafe struct basic_filebuf
    {
        internal basic_streambuf _Base;
        internal codecvt* _Pcvt;
        internal sbyte _Wrotesome;
        internal int _State;
        internal sbyte _Closef;
        internal _iobuf* _Myfile;

        internal enum _Initfl
        {
            _Newfl,
            _Openfl,
            _Closefl
        }
    }

    internal struct codecvt
    {
    }

    internal struct codecvt_base
    {
    }

    internal unsafe struct ostreambuf_iterator
    {
        internal sbyte _Failed;
        internal basic_streambuf* _Strbuf;
    }

    internal unsafe struct istreambuf_iterator
    {
        internal basic_streambuf* _Strbuf;
        internal sbyte _Got;
    }

    internal struct fpos
    {
        internal long _Myoff;
        internal int _Fpos;
        internal int _Mystate;
    }
}
