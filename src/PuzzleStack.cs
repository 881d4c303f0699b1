using System.Collections.Generic;

/* 
 * Для сбора кусков в группы нам нужно было создать структуру в которой бы содержались 
 * индексы куска по отношению к его id вокруг свободных и занятых групп этот класс как раз и является такой структурой
 * Кроме того используется для очистки свободных групп по мере соединения кусков. 
 */
public class PuzzleStack
{
    //переменные для работы с глубиной
    private const float minValue = 1f;
    private const float maxValue = 2f;

    //список индексов стопки одной из этих групп
    private int[] indexStack;

    //откуда брать по индексу стопки действующие группы
    private PiecesGroup[] groupList;

    /* активные группы - для более высоких групп 
     * если группы с одинаковым размером */
    private int[] activeGroupList;

    private Puzzle puzzle;

    //число элементов в группе
    private int size;

    public PuzzleStack(Puzzle parent, int pieces)
    {
        puzzle = parent;

        //сеттинг списка и обнуление до свободного состояния
        size = pieces;
        groupList = new PiecesGroup[pieces];
        activeGroupList = new int[pieces];
        indexStack = new int[pieces];

        for (int i = 0; i < pieces; i++)
        {
            // Indices start at 1, so the top of the stack divides to a fraction below 1 rather
            // than zero.
            indexStack[i] = i + 1;
            activeGroupList[i] = i;
        }
    }

    public float getZ(int i)
    {
        // Stack index 1 to size maps to z from 2 down to 1. A higher index is nearer 1. Example:
        // size 4, index 1 → 1.75.
        float value = (-1f * indexStack[i] / size + 1f);
        return minValue + value;
    }

    public int getIntZ(int i)
    {
        // Truncating almost always yields 1, and yields 2 only when the index would be 0.
        return (int)getZ(i);
    }

    public PiecesGroup getGroup(int groupId)
    {
        return groupList[groupId];
    }

    /*
    * работа с группами
    */
    public void pullGroupUp(int groupIndex)
    {
        int index = ArrayWizard.IndexOf(activeGroupList, groupIndex);
        int i = 0;

        // Groups later in the list shift one place left, and the pulled group goes to the end,
        // which is the highest rank. Returns IndexOf -1 handling is absent, so the id must be in
        // the list.
        for (i = index; i < activeGroupList.Length - 1; i++)
        {
            activeGroupList[i] = activeGroupList[i + 1];
        }

        activeGroupList[i] = groupIndex;

        updateIndexStack();
    }

    public void pullSmallGroupsUp()
    {
        sortGroupsBySize();

        updateIndexStack();
    }

    public void updateGroupsList()
    {
        PuzzlePiece[] pieces = puzzle.getPieces();

        //поиск неактивных кусков
        int[] complementSet = new int[pieces.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            complementSet[i] = i;
        }

        for (int i = 0; i < pieces.Length; i++)
        {
            int groupID = pieces[i].getGroupID();
            // Every id still used as some piece's group is removed. What remains are the groups
            // that were merged away, and those are dropped from the active list.
            complementSet = ArrayWizard.Remove(complementSet, groupID);
        }

        foreach (int groupIndex in complementSet)
        {
            activeGroupList = ArrayWizard.Remove(activeGroupList, groupIndex);
        }
    }

    //быстрое обновление common grouplist для оптимизации
    private void updateIndexStack()
    {
        PuzzlePiece[] pieces = puzzle.getPieces();

        for (int i = 0; i < activeGroupList.Length; i++)
        {
            int[] members = getActiveGroup(i).getMembers();
            foreach (int item in members)
            {
                // Only pieces on the field get a depth rank. Tray and filter pieces keep their old
                // values.
                if (pieces[item].onField)
                {
                    indexStack[item] = i + 1;
                }
            }
        }
    }

    private void sortGroupsBySize()
    {
        int temp = 0;

        // This is a bubble sort with larger groups first, O(n²). When sizes tie, locked groups
        // move ahead of unlocked ones.
        for (int i = 0; i < activeGroupList.Length - 1; i++)
        {
            for (int j = 0; j < activeGroupList.Length - i - 1; j++)
            {
                if (getActiveGroupSquare(j) < getActiveGroupSquare(j + 1))
                {
                    temp = activeGroupList[j];
                    activeGroupList[j] = activeGroupList[j + 1];
                    activeGroupList[j + 1] = temp;
                }
                else if (getActiveGroupSquare(j) == getActiveGroupSquare(j + 1) && !isActiveGroupLocked(j) && isActiveGroupLocked(j + 1))
                {// для локаации
                    temp = activeGroupList[j];
                    activeGroupList[j] = activeGroupList[j + 1];
                    activeGroupList[j + 1] = temp;
                }
            }
        }
    }

    private bool isActiveGroupLocked(int idInActiveGroupList)
    {
        return getActiveGroup(idInActiveGroupList).getLockedStatus();
    }

    private int getActiveGroupSquare(int idInActiveGroupList)
    {
        return getActiveGroup(idInActiveGroupList).getSquare();
    }

    private PiecesGroup getActiveGroup(int n)
    {
        return groupList[activeGroupList[n]];
    }


    public void addGroup(int id, PiecesGroup group)
    {
        groupList[id] = group;
    }

    public void rearrangePieces()
    {
        PuzzlePiece[] pieces = puzzle.getPieces();

        for (int i = 0; i < indexStack.Length; i++)
        {
            if (pieces[i].onField)
            {
                pieces[i].Depth = indexStack[i];

                pieces[i].MarkParentAsChanged();
            }
        }
    }

    //количество групп на поле
    public int getActiveGroupsCount()
    {
        return activeGroupList.Length;
    }
}
