CREATE PROCEDURE LanroVoCreatePrdOrdSup
    @LastCode nvarchar(8),
    @SupPri int,
    @WhsList nvarchar(4000),
    @SupType nvarchar(1)
AS
-- What open production orders, planned P, released R or both A as @SupType says, have still to
-- complete is supply on their due date.
INSERT INTO [@LBSIPEGS] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_SupObjId,
    U_SupPri, U_SupQtyDue, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupLvl, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY W.DueDate, W.DocNum)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY W.DueDate, W.DocNum)),
    W.ItemCode, 'PRDORD', W.Warehouse, date(W.DueDate), 202,
    @SupPri, W.PlannedQty - W.CmpltQty - W.RjctQty, 0, W.DocNum, 0, W.DocEntry, 1, GETDATE()
FROM OWOR W
INNER JOIN OITM ON OITM.ItemCode = W.ItemCode AND OITM.InvntItem = 'Y'
WHERE (W.Status = @SupType OR (@SupType = 'A' AND W.Status IN ('P','R')))
  AND W.PlannedQty - W.CmpltQty - W.RjctQty > 0
  AND instr('|' || @WhsList || '|', '|' || W.Warehouse || '|') > 0;
