CREATE PROCEDURE LanroVoCreateOnHandSup
    @LastCode nvarchar(8),
    @SupPri int,
    @WhsList nvarchar(4000)
AS
-- Stock on hand in the listed warehouses is supply available today.
INSERT INTO [@LBSIPEGS] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_SupObjId,
    U_SupPri, U_SupQtyDue, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupLvl, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY W.ItemCode, W.WhsCode)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY W.ItemCode, W.WhsCode)),
    W.ItemCode, 'OH', W.WhsCode, date(GETDATE()), 0,
    @SupPri, W.OnHand, 0, 0, 0, 0, 1, GETDATE()
FROM OITW W
INNER JOIN OITM ON OITM.ItemCode = W.ItemCode AND OITM.InvntItem = 'Y'
WHERE W.OnHand > 0 AND instr('|' || @WhsList || '|', '|' || W.WhsCode || '|') > 0;
