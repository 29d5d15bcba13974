// An action on a cell of a list: the cell's index and the cell's own code for what was done (which button).
public delegate void CellActionDelegate(int cellIndex, int code);
