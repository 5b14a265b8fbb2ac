CREATE PROCEDURE LanroVoCreateSafetyStkDem
    @LastCode nvarchar(8),
    @DemPri int,
    @WhsList nvarchar(4000)
AS
-- The safety stock of an item in a listed warehouse, OITW.U_LBSISSQ, is demand due today.
INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemQtyPeg, U_DemActQty, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemDate,
    U_DemOrdDate, U_DemLvl, U_FCQ, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY W.ItemCode, W.WhsCode)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY W.ItemCode, W.WhsCode)),
    W.ItemCode, 'SS', W.WhsCode, 0, @DemPri,
    W.U_LBSISSQ, 0, W.U_LBSISSQ, 0, 0, 0, date(GETDATE()),
    date(GETDATE()), 1, 0, GETDATE()
FROM OITW W
INNER JOIN OITM ON OITM.ItemCode = W.ItemCode AND OITM.InvntItem = 'Y'
WHERE W.U_LBSISSQ > 0 AND instr('|' || @WhsList || '|', '|' || W.WhsCode || '|') > 0;
