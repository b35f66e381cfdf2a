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
    internal static int fgetc(_iobuf* f)
    {
        if (f->_cnt <= 0)
        {
            return -1;
        }
        f->_cnt--;
        return (byte)*f->_ptr++;
    }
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
    internal static int setvbuf(_iobuf* f, sbyte* buffer, int mode, uint size)
    {
        f->_base = buffer;
        f->_ptr = buffer;
        f->_cnt = 0;
        return 0;
    }
    internal static int fclose(_iobuf* f)
    {
        f->_cnt = 0;
        return 0;
    }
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

    internal const int cvi = 0;
    internal static void dyf(std._Mutex* m)
    {
    }
    internal static void dyh(std._Mutex* m)
    {
    }
    internal static void dyi(std._Mutex* m)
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
    internal static void jsd(std.ios_base* a, int state, bool reraise)
    {
        a->_Mystate = state;
        if ((state & a->_Except) != 0)
        {
            throw new IOException("ios_base::failure");
        }
    }
    internal static std.de* jsu(std.de* a, sbyte c)
    {
        return a;
    }
    internal static std.de* jsv(std.de* a)
    {
        return a;
    }
    internal static void jtd(std.db._Sentry_base* a)
    {
    }
    internal static void jtg(std.mh* a)
    {
    }
    internal static void jtu(std.mi* a)
    {
    }
    internal static void eja(std.df* a)
    {
    }
    internal static std.cv* eom(std.cv* a, sbyte* p, uint count)
    {
        a->_Myptr = p;
        a->_Mysize = (int)count;
        return a;
    }
    internal static uint eca(sbyte* p)
    {
        uint n = 0;
        while (p[n] != 0)
        {
            n++;
        }
        return n;
    }
    internal static void edq()
    {
        throw new ArgumentOutOfRangeException("invalid string position");
    }
    internal static sbyte* emw(std.cv* a)
    {
        return a->_Myptr;
    }
    internal static std.dt* epy(std.locale* loc)
    {
        return null;
    }
    internal static bool jut(std.mj* a)
    {
        return true;
    }
    internal static bool jsa(std.codecvt_base* a)
    {
        return true;
    }
    internal static sbyte jvs(std.df* a, sbyte c)
    {
        return c;
    }
    internal static void kso(std.ios_base* a)
    {
    }
    internal static void jvt(std.dg* a, int first, int last)
    {
        *a->_IPfirst = (sbyte*)first;
        *a->_IPnext = (sbyte*)first;
        *a->_IPcount = last - first;
    }
    internal static void jul(std.dg* a, int first, int next, int last)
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

    internal unsafe struct df
    {
        internal ios_base _Base;
        internal dg* _Mystrbuf;
        internal de* _Tiestr;
        internal sbyte _Fillch;
    }

    internal struct de
    {
        internal struct sentry
        {
            internal sbyte _Ok;
        }
    }

    internal struct db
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

    internal struct mh
    {
    }

    internal struct mi
    {
    }

    internal unsafe struct cv
    {
        internal sbyte* _Myptr;
        internal int _Mysize;
    }

    internal unsafe struct dg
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

    internal unsafe struct mj
    {
        internal dg _Base;
        internal dt* _Pcvt;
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

    internal struct dt
    {
    }

    internal struct codecvt_base
    {
    }

    internal unsafe struct av
    {
        internal sbyte _Failed;
        internal dg* _Strbuf;
    }

    internal unsafe struct dq
    {
        internal dg* _Strbuf;
        internal sbyte _Got;
    }

    internal struct dn
    {
        internal long _Myoff;
        internal int _Fpos;
        internal int _Mystate;
    }
}
