// Stand-in for MFC's CPtrList, CStringList and CWordArray in their 32-bit layouts: a list has its head
// at +4, tail at +8 and count at +12; a node (12 bytes, one heap block each) has next at 0, prev at +4
// and its data (a pointer, or a CString) at +8. A word array has its data at +4, size at +8 and
// capacity at +12. Zero-filled memory is an empty list or array.
namespace PageMaster;

internal partial class Module1
{
    private static unsafe __POSITION* ListAddTail(void* list, void* data)
    {
        int* node = (int*)@new(12u);
        int tail = *(int*)((nint)list + 8);
        node[1] = tail;
        node[2] = (int)data;
        if (tail != 0)
        {
            *(int*)tail = (int)node;
        }
        else
        {
            *(int*)((nint)list + 4) = (int)node;
        }
        *(int*)((nint)list + 8) = (int)node;
        *(int*)((nint)list + 12) += 1;
        return (__POSITION*)node;
    }

    /// <summary>CPtrList::AddTail.</summary>
    internal static unsafe __POSITION* CPtrList_AddTail(void* list, void* newElement) => ListAddTail(list, newElement);

    /// <summary>CStringList::AddTail: the node holds its own copy of the string.</summary>
    internal static unsafe __POSITION* CStringList_AddTail(void* list, ATL.CStringT* newElement)
    {
        __POSITION* position = ListAddTail(list, null);
        CString_Assign((ATL.CStringT*)((nint)position + 8), newElement);
        return position;
    }

    /// <summary>The first node after startAfter (or from the head) that holds the value, or the text for a CStringList.</summary>
    private static unsafe __POSITION* ListFind(void* list, void* value, int startAfter, bool text)
    {
        int node = startAfter == 0 ? *(int*)((nint)list + 4) : *(int*)startAfter;
        while (node != 0 && (text ? CString_Compare((ATL.CStringT*)(node + 8), (sbyte*)value) != 0 : *(void**)(node + 8) != value))
        {
            node = *(int*)node;
        }
        return (__POSITION*)node;
    }

    /// <summary>CPtrList::Find.</summary>
    internal static unsafe __POSITION* CPtrList_Find(CPtrList* list, void* searchValue, int startAfter) => ListFind(list, searchValue, startAfter, false);

    /// <summary>CStringList::Find: compares the text.</summary>
    internal static unsafe __POSITION* CStringList_Find(void* list, sbyte* searchValue, int startAfter) => ListFind(list, searchValue, startAfter, true);

    /// <summary>CPtrList::RemoveAt: unlinks the node and frees it.</summary>
    internal static unsafe void CPtrList_RemoveAt(CPtrList* list, __POSITION* position)
    {
        int* node = (int*)position;
        if (node == null)
        {
            AfxThrowInvalidArgExceptionManaged();
        }
        if (node[1] != 0)
        {
            *(int*)node[1] = node[0];
        }
        else
        {
            *(int*)((nint)list + 4) = node[0];
        }
        if (node[0] != 0)
        {
            *(int*)(node[0] + 4) = node[1];
        }
        else
        {
            *(int*)((nint)list + 8) = node[1];
        }
        *(int*)((nint)list + 12) -= 1;
        delete(node);
    }

    /// <summary>CPtrList::RemoveHead: an empty list throws.</summary>
    internal static unsafe void* CPtrList_RemoveHead(CPtrList* list)
    {
        __POSITION* head = *(__POSITION**)((nint)list + 4);
        if (head == null)
        {
            AfxThrowInvalidArgExceptionManaged();
        }
        void* data = *(void**)((nint)head + 8);
        CPtrList_RemoveAt(list, head);
        return data;
    }

    /// <summary>CWordArray::SetAtGrow: a negative index throws; the elements it adds before the index are 0.</summary>
    internal static unsafe void CWordArray_SetAtGrow(CWordArray* array, int index, ushort newElement)
    {
        if (index < 0)
        {
            AfxThrowInvalidArgExceptionManaged();
        }
        int size = *(int*)((nint)array + 8);
        if (index >= size)
        {
            if (index >= *(int*)((nint)array + 12))
            {
                int capacity = index + 1 + size / 2;
                void* data = _recalloc(*(void**)((nint)array + 4), (uint)capacity, 2u);
                if (data == null)
                {
                    AfxThrowMemoryException();
                }
                *(void**)((nint)array + 4) = data;
                *(int*)((nint)array + 12) = capacity;
            }
            for (int i = size; i < index; i++)
            {
                (*(ushort**)((nint)array + 4))[i] = 0;
            }
            *(int*)((nint)array + 8) = index + 1;
        }
        (*(ushort**)((nint)array + 4))[index] = newElement;
    }
}
